/*
 * Fills a prompt panel from four static request ids that callers set before enabling it. The first
 * id above -1, checked in the order GiftID, AdvID, TipID, RoleID, picks the text and which obj
 * entries are shown. Closing is blocked for one second after opening by disabling the tk2dUIItem.
 * OnDisable resets all ids and ShowNum, so each request lasts for one opening only.
 */
using UnityEngine;

public class PromptCtrl : MonoBehaviour {

    /// <summary>
    /// -1 means no request, and any value above -1 is acted on in OnEnable.
    /// </summary>
    public static int GiftID = -1;          //新玩家大礼包
    public static int AdvID = -1;           //冒险签到
    public static int TipID = -1;           //抽奖道具提示
    public static int RoleID = -1;         //角色解锁

    public TextMesh ShowNumT;

    public TextMesh Tips;
    public TextMesh Tips2;

    public GameObject[] obj;

    /// <summary>
    /// Count shown as "* N" on ShowNumT; zero leaves the label empty.
    /// </summary>
    public static int ShowNum;

    private tk2dUIItem tui;

    void Awake()
    {
        tui = GetComponent<tk2dUIItem>();
    }

    void OnEnable()
    {
        // The item stays disabled until CanClose runs one second later, so an early tap cannot
        // dismiss the prompt.
        tui.enabled = false;
        Invoke("CanClose", 1f);
        Tips.text = string.Empty;
        Tips2.text = string.Empty;
        if (ShowNum != 0)
        {
            ShowNumT.text = "* " + ShowNum;
        }
        else
        {
            ShowNumT.text = string.Empty;
        }
        // All icons are hidden first, so only the ones chosen below remain visible.
        foreach (GameObject o in obj)
        {
            o.SetActive(false);
        }
        if (GiftID > -1)
        {
            //新手大礼包
            Tips.text = LanguageManager.Array[56][LanguageManager.LanguageID];
            // Gift ids 0 to 4 show obj[0] and 5 to 7 show obj[1]; id 8 picks by level, e.g.
            // CurrentLV 2 shows obj[3]. Ids above 12 get only the text.
            if (GiftID < 5)
            {
                obj[0].SetActive(true);
            }
            else if (GiftID < 8)
            {
                obj[1].SetActive(true);
            }
            else if (GiftID == 8)
            {
                obj[1 + ChooseLVCtrl.CurrentLV].SetActive(true);
            }
            else if (GiftID == 9)
            {
                obj[6].SetActive(true);
            }
            else if (GiftID == 10)
            {
                obj[9].SetActive(true);
                // Ids 10 to 12 also store a role unlock in PlayerPrefs and raise a role-lock
                // check, all three with the argument 4.
                PlayerPrefs.SetString("Role4", "1");
                TKDTManager.RoleEvent("灯");
                GameEventManager.TriggerCheckRoleLock(4);
            }
            else if (GiftID == 11)
            {
                obj[11].SetActive(true);
                PlayerPrefs.SetString("Role8", "1");
                TKDTManager.RoleEvent("大小姐");
                GameEventManager.TriggerCheckRoleLock(4);
            }
            else if (GiftID == 12)
            {
                obj[12].SetActive(true);
                PlayerPrefs.SetString("Role12", "1");
                TKDTManager.RoleEvent("咕诺");
                GameEventManager.TriggerCheckRoleLock(4);
            }
        }
        else if (AdvID > -1)
        {
            //冒险签到
            Tips2.text = LanguageManager.Array[20][LanguageManager.LanguageID];
            obj[5].SetActive(true);
        }
        else if (TipID > -1)
        {
            //抽奖提示
            if (TipID == 0)
            {
                Tips2.text = LanguageManager.Array[19][LanguageManager.LanguageID];
            }
            else if (TipID == 1)
            {
                Tips2.text = LanguageManager.Array[47][LanguageManager.LanguageID];
                obj[8].SetActive(true);
            }
            else if (TipID == 2)
            {
                Tips2.text = LanguageManager.Array[45][LanguageManager.LanguageID];
            }
            else if (TipID == 3)
            {
                Tips2.text = LanguageManager.Array[55][LanguageManager.LanguageID];
                obj[10].SetActive(true);
            }
            else if(TipID == 4)
            {
                Tips2.text = LanguageManager.Array[46][LanguageManager.LanguageID];
            }
        }
        else if (RoleID > -1)
        {
            //角色解锁
            obj[7].SetActive(true);          
            switch (RoleID)
            {
                case 1:
                    Tips2.text = LanguageManager.Array[48][LanguageManager.LanguageID];
                    break;
                case 2:
                    Tips2.text = LanguageManager.Array[49][LanguageManager.LanguageID];
                    break;
                case 5:
                    Tips2.text = LanguageManager.Array[50][LanguageManager.LanguageID];
                    break;
                case 6:
                    Tips2.text = LanguageManager.Array[51][LanguageManager.LanguageID];
                    break;
                case 9:
                    Tips2.text = LanguageManager.Array[52][LanguageManager.LanguageID];
                    break;
                case 10:
                    Tips2.text = LanguageManager.Array[53][LanguageManager.LanguageID];
                    break;
            }
        }
    }

    void OnDisable()
    {
        // Cancels a pending CanClose so it cannot re-enable the item after the panel has closed.
        CancelInvoke("CanClose");
        // Clearing every id here means a later opening shows no content unless a caller sets an id
        // again.
        ShowNum = 0;
        GiftID = -1;
        AdvID = -1;
        TipID = -1;
        RoleID = -1;
    }

    void CanClose()
    {
        tui.enabled = true;
    }
}
