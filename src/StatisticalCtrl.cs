/*
 * Shows the end-of-run results. Opening saves the run's collection progress, then shows Page[0] if
 * the main player is still active, or Page[1] otherwise. From these pages the player can continue,
 * resurrect, watch an ad or go back to the adventure scene.
 */
using UnityEngine;

public class StatisticalCtrl : MonoBehaviour {

    public static StatisticalCtrl Instance;

    public GameObject[] Page;

    public GameObject Bt_adv;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        //save
        SaveAchieve();
        // One-time reward: once PlotID reaches 8, Role0 is stored and the FirstSend key blocks any
        // repeat.
        if (PlotManager.PlotID >= 8 && !PlayerPrefs.HasKey("FirstSend"))
        {
            PlayerPrefs.SetString("Role0", "1");
            TKDTManager.RoleEvent("咕啾");
            PlayerCtrl.Instance.Close(2);
            PlayerPrefs.SetInt("FirstSend", 1);
        }
        //end
        foreach (GameObject o in Page)
        {
            o.SetActive(false);
        }
        if (GameData.MainPlayer.gameObject.activeSelf)
        {
            MusicCtrl.Instance.Play(11, false);
            Page[0].SetActive(true);
        }
        else
        {
            Page[1].SetActive(true);
            // Bt_adv is shown only while ResurrectPos.bo_Resurrect is false.
            if (ResurrectPos.bo_Resurrect)
            {
                Bt_adv.SetActive(false);
            }
            else
            {
                Bt_adv.SetActive(true);
            }
        }
    }

    void OnDisable()
    {
        // Clears the run lists again, so entries added after the save in OnEnable do not carry
        // into the next run.
        GameData.LsMapPiece.Clear();
        GameData.LsTreasure.Clear();
    }

    void Continue()
    {
        GameManager.Instance.CloseScene(GameManager.SceneName.Statistical);
    }

    void Quit()
    {
        // Quit only swaps to the second page and does not leave the scene.
        Page[0].SetActive(false);
        Page[1].SetActive(true);
    }

    /// <summary>
    /// Closes this panel, reactivates the main player, then raises the game-start and camera-check
    /// events, in that order.
    /// </summary>
    public void Recurrect()
    {
        GameManager.Instance.CloseScene(GameManager.SceneName.Statistical);
        GameData.MainPlayer.gameObject.SetActive(true);
        GameEventManager.TriggerGameStart();
        GameEventManager.TriggerCheckCamera();
    }

    void WatchAdv()
    {
        TJVungleManager.PlayAd(3);
    }

    void Back()
    {
        // Clears the resurrect flag before leaving so the next run starts without it.
        ResurrectPos.bo_Resurrect = false;
        GameManager.Instance.ChangeTo(GameManager.SceneName.Adventure);
    }

    /// <summary>
    /// Keeps the best light count per level under CollectionNum plus the level, e.g.
    /// CollectionNum2. It stores each collected map piece and treasure as its name plus the level
    /// with value 1, then empties both lists, so a second call saves nothing new.
    /// </summary>
    public static void SaveAchieve()
    {
        if (PlayerPrefs.GetInt("CollectionNum" + ChooseLVCtrl.CurrentLV, 0) < GameData.LsLightNum)
        {
            PlayerPrefs.SetInt("CollectionNum" + ChooseLVCtrl.CurrentLV, GameData.LsLightNum);
        }
        foreach (string i in GameData.LsMapPiece)
        {
            PlayerPrefs.SetInt(i + ChooseLVCtrl.CurrentLV, 1);
        }
        foreach (string i in GameData.LsTreasure)
        {
            PlayerPrefs.SetInt(i + ChooseLVCtrl.CurrentLV, 1);
        }
        GameData.LsMapPiece.Clear();
        GameData.LsTreasure.Clear();
    }
}
