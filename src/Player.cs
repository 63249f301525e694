/*
 * A script on each player object that holds that player's number.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    public int PlayerID;
}
