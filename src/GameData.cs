using System.Collections.Generic;
using UnityEngine;

public static class GameData {

    public static int MainPlayerID;
    public static Player MainPlayer;

    /// <summary>
    /// Lights owned, kept in PlayerPrefs so lights bought stay.
    /// </summary>
    public static int LightNum
    {
        get { return PlayerPrefs.GetInt("LightNum", 0); }
        set { PlayerPrefs.SetInt("LightNum", value); }
    }

    public static int LsLightNum;
    public static List<string> LsMapPiece = new List<string>();
    public static List<string> LsTreasure = new List<string>();
}
