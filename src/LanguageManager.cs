using UnityEngine;

/// <summary>
/// Array[row][LanguageID] is a text of Resources/Language.txt: a line a row, a tab-separated column
/// a language.
/// </summary>
public static class LanguageManager {

    public static int LanguageID;          //0 中文, 1 English

    public static string[][] Array = System.Array.ConvertAll(Resources.Load<TextAsset>("Language").text.Split('\n'), line => line.Split('\t'));
}
