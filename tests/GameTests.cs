/*
 * Drives the built scene through Scene.Run command lines and checks the game's state and printed
 * output afterwards. The scene is built once for the class. Run captures what the commands print,
 * Count counts occurrences of a text in that output, and Shown reads whether an object is active.
 * The tests share the scene's objects and static fields, so state left by one test carries over to
 * the next.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time over the one scene: the game keeps static state.
public class GameTests
{
    /// <summary>
    /// Runs once before the first test, so every test sees the same scene.
    /// </summary>
    static GameTests()
    {
        Scene.Build();
    }

    /// <summary>
    /// Printing is redirected only while the lines run and is restored afterwards. Scene.Run
    /// catches its own errors, so a failing line shows up as "cannot run" in the returned text.
    /// </summary>
    static string Run(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        foreach (string line in lines)
        {
            Scene.Run(line);
        }
        Console.SetOut(console);
        return output.ToString();
    }

    /// <summary>
    /// For example, "x a x" split on "x" gives three pieces, so the count is 2.
    /// </summary>
    static int Count(string output, string text) => output.Split(text).Length - 1;

    static bool Shown(string name) => GameObject.Find(name).activeSelf;

    [Fact]
    public void PromptShowsTheRewardOfTheFirstIdSet()
    {
        PromptCtrl prompt = GameObject.Find("Prompt").GetComponent<PromptCtrl>();
        tk2dUIItem button = prompt.GetComponent<tk2dUIItem>();
        // After 0.5 seconds the prompt button is still disabled. It is enabled once another 0.5
        // seconds have passed.
        Run("set PromptCtrl.GiftID 10", "set PromptCtrl.ShowNum 3", "Prompt on", "wait 0.5");
        Assert.Equal("* 3", prompt.ShowNumT.text);
        Assert.NotEmpty(prompt.Tips.text);
        Assert.Equal(LanguageManager.Array[56][LanguageManager.LanguageID], prompt.Tips.text);
        Assert.True(prompt.obj[9].activeSelf);
        Assert.True(PlayerPrefs.HasKey("Role4"));
        Assert.False(button.enabled);
        Run("wait 0.5");
        Assert.True(button.enabled);
        Run("Prompt off");
        // Hiding the prompt resets the four ids to -1 and ShowNum to 0, so each later case sets
        // only the id it tests.
        Assert.Equal(new[] { -1, -1, -1, -1, 0 }, new[] { PromptCtrl.GiftID, PromptCtrl.AdvID, PromptCtrl.TipID, PromptCtrl.RoleID, PromptCtrl.ShowNum });

        Run("set PromptCtrl.AdvID 0", "Prompt on");
        Assert.Equal(LanguageManager.Array[20][LanguageManager.LanguageID], prompt.Tips2.text);
        Assert.True(prompt.obj[5].activeSelf);
        Run("Prompt off", "set PromptCtrl.RoleID 3", "Prompt on");
        Assert.Empty(prompt.Tips2.text);
        Assert.True(prompt.obj[7].activeSelf);
        Run("Prompt off", "set ChooseLVCtrl.CurrentLV 2", "set PromptCtrl.GiftID 8", "Prompt on");
        Assert.True(prompt.obj[3].activeSelf);
        Run("Prompt off");
    }

    [Fact]
    public void ShareCapturesTheScreenPausesAndCleansUp()
    {
        ShareCtrl share = GameObject.Find("Share").GetComponent<ShareCtrl>();
        Run("open Share");
        // The file name is read after opening, using the ScreenshotNum that the open set.
        string file = Application.persistentDataPath + "/Screenshot" + ShareCtrl.ScreenshotNum + ".png";
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("Bt_share") && Shown("Bt_shareF") && Shown("Bt_close"));
        Assert.True(File.Exists(file));
        Color32[] shot = share.screenSprite.sprite.texture.GetPixels32();
        Assert.Equal(new Color32(255, 255, 255, 255), shot[1135]);
        // With 1136-pixel rows, index 1135 ends the first row and 639 * 1136 starts the 640th. One
        // must be opaque white, the other the camera's blue.
        Assert.Equal(new Color32(0, 0, 255, 255), shot[639 * 1136]);
        Run("Share Close");
        Assert.False(Shown("Share"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void ShopAddsThirtyLightsPerButtonNumber()
    {
        int lights = GameData.LightNum;
        Run("open Shop", "Shop Buy 2");
        // The button passed is the object named 2, and 2 × 30 = 60 lights.
        Assert.Equal(lights + 60, GameData.LightNum);
        Run("Shop Close");
        Assert.False(Shown("Shop"));
    }

    [Fact]
    public void ResultsSaveTheLevelAndShowWinOrFail()
    {
        StatisticalCtrl results = GameObject.Find("Statistical").GetComponent<StatisticalCtrl>();
        // The two list fields are appended to, and opening the results empties them again.
        Run("set ChooseLVCtrl.CurrentLV 5", "set GameData.LsLightNum 7", "set GameData.LsMapPiece Map", "set GameData.LsTreasure Chest", "open Statistical");
        Assert.True(results.Page[0].activeSelf);
        Assert.True(PlayerPrefs.HasKey("Map5") && PlayerPrefs.HasKey("Chest5"));
        Assert.Empty(GameData.LsMapPiece.Concat(GameData.LsTreasure));
        Run("Statistical Continue", "set GameData.LsLightNum 3", "Player0 off", "open Statistical");
        // The count saved by the first run, 7, remains after the second run with only 3.
        Assert.Equal(7, PlayerPrefs.GetInt("CollectionNum5", 0));
        Assert.True(results.Page[1].activeSelf && !results.Page[0].activeSelf && Shown("Bt_adv"));

        bool started = false;
        // This handler stays attached to the static event after the test ends.
        GameEventManager.GameStart += () => started = true;
        Run("Statistical Recurrect");
        Assert.False(Shown("Statistical"));
        Assert.True(Shown("Player0") && started);

        Run("set PlotManager.PlotID 8", "open Statistical");
        Assert.True(PlayerPrefs.HasKey("Role0"));
        Assert.False(Shown("Player2"));
        Run("Player2 on", "Statistical Continue", "open Statistical");
        Assert.True(Shown("Player2"));
        Run("Statistical Back");
        Assert.True(Shown("Adventure") && !Shown("Statistical"));
        Assert.Equal(GameManager.SceneName.Adventure, GameManager.CurrentScene);
    }

    [Fact]
    public void JumpLineLoopsUntilTheMainPlayerReachesTheTrigger()
    {
        // OpenLine 2 does not match LineId 1, so nothing plays. With 1, the one-second animation
        // replays, giving at least two plays in 2 seconds.
        Assert.Equal(0, Count(Run("JumpLine OpenLine 2", "wait 2"), "JumpLine animation plays"));
        Assert.True(Count(Run("JumpLine OpenLine 1", "wait 2"), "JumpLine animation plays") >= 2);
        Run("JumpLine PsStop");
        Assert.Equal(0f, JumpLine.Instance.GetComponent<ParticleSystem>().startColor.a);
        // A player other than the main one, Player0, leaves the line playing and the trigger
        // shown.
        Run("Trigger OnTriggerEnter Player1");
        Assert.True(JumpLine.Instance.bo_play && Shown("Trigger"));
        Run("Trigger OnTriggerEnter Player0");
        Assert.False(JumpLine.Instance.bo_play || Shown("Trigger"));
    }

    [Fact]
    public void TapHintLoopsAndPlaysItsParticles()
    {
        // The 2-second wait is 64 frames, long enough for the one-second hint animation to replay.
        string output = Run("wait 2", "TeachClick PsPlay");
        Assert.True(Count(output, "TeachClick animation plays") >= 2);
        Assert.Contains("TeachClick particles play", output);
    }
}
