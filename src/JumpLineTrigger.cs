/*
 * When the local player's collider enters, it stops every JumpLine whose LineId equals id, then
 * deactivates itself so it acts only once.
 */
using UnityEngine;

public class JumpLineTrigger : MonoBehaviour {

    public int id;

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") && (other.GetComponent<Player>().PlayerID == GameData.MainPlayerID))
        {
            foreach (JumpLine line in FindObjectsOfType(typeof(JumpLine)))
            {
                line.StopLine(id);
            }
            gameObject.SetActive(false);
        }
    }
}
