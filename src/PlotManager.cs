/*
 * Holds one static number, PlotID, shared by the whole game.
 */
using UnityEngine;

public class PlotManager : MonoBehaviour {

    public static int PlotID;
}
