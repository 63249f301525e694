/*
 * Awake makes the instance reachable through Instance. Scenes are shown by enum value used as an
 * array index, so the array must follow the enum order. ChangeTo hides every scene before opening
 * one.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    public enum SceneName { Adventure, Shop, Statistical, Share }

    public static GameManager Instance;
    public static SceneName CurrentScene;

    public GameObject[] Scenes;

    void Awake()
    {
        Instance = this;
    }

    public void OpenScene(SceneName name)
    {
        CurrentScene = name;
        Scenes[(int)name].SetActive(true);
    }

    public void CloseScene(SceneName name)
    {
        Scenes[(int)name].SetActive(false);
    }

    public void ChangeTo(SceneName name)
    {
        foreach (GameObject o in Scenes)
        {
            o.SetActive(false);
        }
        OpenScene(name);
    }
}
