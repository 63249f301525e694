/*
 * Buy reads the pressed item's name as a number and adds 30 light per unit, e.g. name "3" adds 90.
 */
using UnityEngine;

public class ShopCtrl : MonoBehaviour {

    void Buy(tk2dUIItem ui)
    {
        int num = int.Parse(ui.name) * 30;
        GameData.LightNum += num;
    }

    void Close()
    {
        GameManager.Instance.CloseScene(GameManager.SceneName.Shop);
    }
}
