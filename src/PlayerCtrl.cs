/*
 * Holds the players indexed by number. Close hides one of them. Awake makes this instance
 * reachable statically.
 */
using UnityEngine;

public class PlayerCtrl : MonoBehaviour {

    public static PlayerCtrl Instance;

    /// <summary>
    /// Indexed by PlayerID.
    /// </summary>
    public Player[] Players;

    void Awake()
    {
        Instance = this;
    }

    public void Close(int id)
    {
        Players[id].gameObject.SetActive(false);
    }
}
