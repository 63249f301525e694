/*
 * Builds in code the game's scene: the camera, three players, music and the hidden Shop,
 * Statistical, Share and Prompt screens with their fields filled. It then runs one 1/32-second
 * frame and carries out commands read from standard input until input ends. Run parses each line
 * as opening a scene, waiting, setting a static field, showing or hiding an object, or calling a
 * script method. In that last case Send turns the optional word into the method's argument. Any
 * failure is printed as "cannot run", so a bad line does not end the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays Unity's part: builds in code the scene that the scene file and the inspector would hold,
/// then carries out one command a line.
/// </summary>
public static class Scene {

    public static void Main()
    {
        Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Build()
    {
        // Output stays muted until the scene is built, so the "hidden" lines printed by Hidden and
        // the engine's other prints during setup are not shown.
        TextWriter output = Console.Out;
        Console.SetOut(TextWriter.Null);
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        // The screenshot test expects this opaque blue background in the captured picture.
        camera.AddComponent<Camera>().backgroundColor = new Color(0f, 0f, 1f, 1f);
        Player[] players = new Player[3];
        for (int i = 0; i < players.Length; i++)
        {
            GameObject player = new GameObject("Player" + i);
            player.tag = "Player";
            player.AddComponent<Collider>();
            players[i] = player.AddComponent<Player>();
            // PlayerID equals the array index, which PlayerCtrl.Players relies on when it looks
            // players up by number.
            players[i].PlayerID = i;
        }
        GameData.MainPlayer = players[0];
        new GameObject("PlayerCtrl").AddComponent<PlayerCtrl>().Players = players;
        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        // Twelve clips, Clip0 to Clip11, so MusicCtrl.Play accepts ids 0 to 11.
        music.AddComponent<MusicCtrl>().Clips = Enumerable.Range(0, 12).Select(i => new AudioClip { name = "Clip" + i }).ToArray();

        // An object made hidden wakes the scripts added to it later only when it is shown, so
        // ShopCtrl's Awake and OnEnable first run on "open Shop".
        GameObject shop = Hidden("Shop");
        shop.AddComponent<ShopCtrl>();
        for (int i = 1; i <= 3; i++)
        {
            // The buttons are named 1, 2 and 3, so "Shop Buy 2" passes the tk2dUIItem of the
            // object named 2.
            new GameObject(i.ToString()).AddComponent<tk2dUIItem>();
        }
        GameObject statistical = Hidden("Statistical");
        StatisticalCtrl results = statistical.AddComponent<StatisticalCtrl>();
        // Page[0] is the win page and Page[1] the fail page.
        results.Page = new[] { Hidden("WinPage"), Hidden("FailPage") };
        results.Bt_adv = Hidden("Bt_adv");
        GameObject share = Hidden("Share");
        ShareCtrl shareCtrl = share.AddComponent<ShareCtrl>();
        shareCtrl.white = new GameObject("White");
        shareCtrl.white.AddComponent<Renderer>();
        shareCtrl.reward = new[] { Hidden("Reward0"), Hidden("Reward1") };
        shareCtrl.Bt_shareT = new[] { Text("Bt_shareT0"), Text("Bt_shareT1") };
        shareCtrl.screenSprite = new GameObject("ScreenShot").AddComponent<SpriteRenderer>();
        // Placeholder for the missing overlay art.
        shareCtrl.secondSprite = new Texture2D(200, 100);
        shareCtrl.secondSprite.SetPixels32(Enumerable.Repeat(new Color32(255, 255, 255, 255), 200 * 100).ToArray());
        shareCtrl.Bt_share = Hidden("Bt_share");
        shareCtrl.Bt_shareF = Hidden("Bt_shareF");
        shareCtrl.Bt_close = Hidden("Bt_close");
        // GameManager indexes Scenes by (int)SceneName, so this order must match the enum:
        // Adventure, Shop, Statistical, Share. Only Adventure starts visible.
        new GameObject("GameManager").AddComponent<GameManager>().Scenes = new[] { new GameObject("Adventure"), shop, statistical, share };

        GameObject prompt = Hidden("Prompt");
        prompt.AddComponent<tk2dUIItem>();
        PromptCtrl promptCtrl = prompt.AddComponent<PromptCtrl>();
        promptCtrl.ShowNumT = Text("ShowNum");
        promptCtrl.Tips = Text("Tips");
        promptCtrl.Tips2 = Text("Tips2");
        // Thirteen icons, Icon0 to Icon12, all hidden.
        promptCtrl.obj = Enumerable.Range(0, 13).Select(i => Hidden("Icon" + i)).ToArray();
        GameObject line = new GameObject("JumpLine");
        line.AddComponent<Animation>();
        line.AddComponent<ParticleSystem>();
        line.AddComponent<JumpLine>().LineId = 1;
        GameObject trigger = new GameObject("Trigger");
        trigger.AddComponent<Collider>();
        // This id matches the JumpLine's LineId of 1.
        trigger.AddComponent<JumpLineTrigger>().id = 1;
        GameObject teach = new GameObject("TeachClick");
        teach.AddComponent<Animation>();
        teach.AddComponent<TeachClick>().ps = teach.AddComponent<ParticleSystem>();
        Console.SetOut(output);
        // Output is restored first, so this frame's Start and Update output is visible. After it,
        // every active script has run Start once.
        MonoBehaviour.RunFrames(1f / 32);
    }

    /// <summary>
    /// open Scene, Object on|off, Object Method [word], wait seconds, set Class.Field value.
    /// </summary>
    public static void Run(string line)
    {
        // An empty line leaves no words, so words[0] throws and the line is reported as not
        // runnable.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words[0] == "open")
            {
                // Enum.Parse is case-sensitive, so the scene must be written as "Share", not
                // "share".
                GameManager.Instance.OpenScene(Enum.Parse<GameManager.SceneName>(words[1]));
            }
            else if (words[0] == "wait")
            {
                // For example, "wait 0.5" runs 0.5 / (1/32) = 16 frames.
                MonoBehaviour.RunFrames(float.Parse(words[1]));
            }
            else if (words[0] == "set")
            {
                string[] name = words[1].Split('.');
                // The class name is looked up without a namespace in the assembly that holds
                // GameManager. An unknown class gives null and then a caught
                // NullReferenceException.
                FieldInfo field = typeof(GameManager).Assembly.GetType(name[0]).GetField(name[1]);
                // A list field gains the word instead of being replaced, so "set
                // GameData.LsMapPiece Map" appends "Map".
                if (field.FieldType == typeof(List<string>))
                {
                    ((List<string>)field.GetValue(null)).Add(words[2]);
                }
                else
                {
                    // The text is converted to the field's type, for example "10" to an int for
                    // PromptCtrl.GiftID. SetValue with a null target works only for static fields.
                    field.SetValue(null, Convert.ChangeType(words[2], field.FieldType));
                }
            }
            else if (words[1] == "on" || words[1] == "off")
            {
                Find(words[0]).SetActive(words[1] == "on");
            }
            else
            {
                // Any other two- or three-word line is a method call on the named object.
                Send(Find(words[0]), words[1], words.Length > 2 ? words[2] : null);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot run \"" + line + "\": " + e.Message);
        }
    }

    /// <summary>
    /// The word becomes what the method takes: a number, or the component of the object so named.
    /// </summary>
    static void Send(GameObject target, string method, string word)
    {
        // Only the first script that has the method decides the argument type. Private methods
        // count too.
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                Type type = m.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
                // With no parameter, the value is null. A Component parameter takes that component
                // from the object named by the word: "Trigger OnTriggerEnter Player0" passes
                // Player0's Collider. Any other parameter type is converted from the word:
                // "JumpLine OpenLine 2" passes the int 2.
                object value = type == null ? null : typeof(Component).IsAssignableFrom(type) ? Find(word).GetComponent(type) : Convert.ChangeType(word, type);
                // The message goes to the whole object, so every script on it with that method
                // name receives the value.
                target.SendMessage(method, value);
                return;
            }
        }
        throw new MissingMethodException(target.name + " has no " + method);
    }

    /// <summary>
    /// In this engine GameObject.Find also matches hidden objects. A missing object becomes an
    /// exception that names it.
    /// </summary>
    static GameObject Find(string name)
    {
        GameObject o = GameObject.Find(name);
        if (o == null)
        {
            throw new ArgumentException("no object named " + name);
        }
        return o;
    }

    /// <summary>
    /// The object is hidden while it still has no scripts, so hiding it runs nothing.
    /// </summary>
    static GameObject Hidden(string name)
    {
        GameObject o = new GameObject(name);
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// Every later assignment to the text prints "name: text".
    /// </summary>
    static TextMesh Text(string name)
    {
        return new GameObject(name).AddComponent<TextMesh>();
    }
}
