/*
 * Holds one static flag, bo_Resurrect, shared by the whole game.
 */
using UnityEngine;

public class ResurrectPos : MonoBehaviour {

    public static bool bo_Resurrect;
}
