/*
 * Opening the panel captures the main camera into a 1136x640 texture, blends secondSprite onto its
 * bottom-right corner, saves the result as a PNG, shows it on screenSprite and pauses the game. A
 * white cover fades out over 0.3 s, then ShowScreenShot shrinks and moves the image, and only
 * after that move do the share and close buttons appear. Every tween ignores the time scale
 * because time is stopped. OnDisable restores time, deletes the PNG and frees the texture.
 */
using System.IO;
using UnityEngine;
using tk2dRuntime.TileMap;

public class ShareCtrl : MonoBehaviour {

    public static ShareCtrl Instance;
    /// <summary>
    /// Read on each opening to show or hide the reward objects; OnDisable sets it back to true, so
    /// clearing it affects one opening only.
    /// </summary>
    public static bool bo_reward = true;

    public GameObject white;
    public GameObject[] reward;

    public TextMesh[] Bt_shareT;

    public SpriteRenderer screenSprite;
    public Texture2D secondSprite;

    public Camera tk2dCM;

    public GameObject Bt_share;
    public GameObject Bt_shareF;

    public GameObject Bt_close;

    public static int ScreenshotNum;//for not to save a same texture

    /// <summary>
    /// Scratch pixel indices used only inside CombineTexture.
    /// </summary>
    private int id1, id2;

    /// <summary>
    /// Path of the PNG written by CombineTexture, deleted again in OnDisable.
    /// </summary>
    private string filename;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // Increase before CombineTexture builds the file name, otherwise the previous PNG would be
        // overwritten.
        ScreenshotNum++;
        // The camera is looked up by tag on every opening, replacing whatever was assigned in the
        // inspector.
        tk2dCM = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        if (bo_reward)
        {
            reward[0].SetActive(true);
            reward[1].SetActive(true);
            DateSetting.SetLocalPositionY(Bt_shareT[0].transform, 0.121f);
            DateSetting.SetLocalPositionY(Bt_shareT[1].transform, 0.121f);
        }
        else
        {
            reward[0].SetActive(false);
            reward[1].SetActive(false);
            DateSetting.SetLocalPositionY(Bt_shareT[0].transform, 0f);
            DateSetting.SetLocalPositionY(Bt_shareT[1].transform, 0f);
        }
        // Buttons stay hidden until ShowBt runs at the end of the tween chain.
        Bt_share.SetActive(false);
        Bt_shareF.SetActive(false);
        Bt_close.SetActive(false);
        // The white cover starts fully opaque and is faded to alpha 0 below.
        DateSetting.SetColorA(white.renderer.material, 1f);
        // Scale and position are reset because ShowScreenShot left them shrunk and moved on the
        // last opening.
        screenSprite.transform.localScale = new Vector3(1f, 1f, 1f);
        screenSprite.transform.localPosition = new Vector3(-5.69f, -3.2f, -0.1f);
        // Capture size is fixed at 1136x640 whatever the screen size, and it matches the sprite
        // rect below.
        Texture2D tex2D = CaptureCamera(tk2dCM, new Rect(0, 0, 1136, 640));
        tex2D = CombineTexture(tex2D, secondSprite);
        screenSprite.sprite = Sprite.Create(tex2D, new Rect(0, 0, 1136, 640), Vector2.zero);
        // Time is stopped while the panel is open, so the tweens pass ignoretimescale to keep
        // running.
        Time.timeScale = 0f;
        iTween.FadeTo(white, iTween.Hash("alpha", 0, "ignoretimescale", true, "time", 0.3f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "ShowScreenShot"));
    }

    /// <summary>
    /// Resumes normal time and deletes the PNG and the texture made by this opening.
    /// </summary>
    void OnDisable()
    {
        Time.timeScale = 1f;
        File.Delete(filename);
        Destroy(screenSprite.sprite.texture);
        bo_reward = true;
    }

    /// <summary>
    /// Called by the MoveTo tween in ShowScreenShot once the image has finished moving.
    /// </summary>
    void ShowBt()
    {
        Bt_share.SetActive(true);
        Bt_shareF.SetActive(true);
        Bt_close.SetActive(true);
    }

    /// <summary>
    /// Blends t2 onto the bottom-right of t1 using t2's alpha into a new texture and destroys t1.
    /// Needs t2 to be no wider or taller than t1, otherwise the indices run outside the arrays.
    /// </summary>
    Texture2D CombineTexture(Texture2D t1, Texture2D t2)
    {
        Color32[] t1c = t1.GetPixels32();
        Color32[] t2c = t2.GetPixels32();

        // Walks the bottom t2.height rows, since GetPixels32 starts at the bottom row, and the
        // last t2.width columns, so t2 lands in the bottom-right corner.
        for (int i = 0; i < t2.height; i++)
        {
            for (int j = t1.width - t2.width; j < t1.width; j++)
            {
                id1 = i * t1.width + j;
                // Maps column j back to t2's own column; e.g. t1 1136 wide and t2 200 wide gives
                // offset 936, so j 936 reads t2 column 0.
                id2 = i * t2.width + j - (t1.width - t2.width);
                // Fully transparent t2 pixels are skipped, leaving t1 unchanged there.
                if (t2c[id2].a > 0)
                {
                    // Each channel is (1 - a) * t1 + a * t2 with a = t2 alpha / 255; e.g. alpha
                    // 128, t1 red 200, t2 red 0 gives 99. The larger of the two alphas is kept.
                    t1c[id1] = new Color32((byte)(((255f - t2c[id2].a) / 255f) * t1c[id1].r + ((t2c[id2].a / 255f) * t2c[id2].r)),
                                           (byte)(((255f - t2c[id2].a) / 255f) * t1c[id1].g + ((t2c[id2].a / 255f) * t2c[id2].g)),
                                           (byte)(((255f - t2c[id2].a) / 255f) * t1c[id1].b + ((t2c[id2].a / 255f) * t2c[id2].b)),
                                           t1c[id1].a <= t2c[id2].a ? t2c[id2].a : t1c[id1].a);
                }
            }
        }

        Texture2D tex = new Texture2D(t1.width, t1.height);
        tex.SetPixels32(t1c);
        tex.Apply();
        // t1 is destroyed once its pixels are copied, so callers must use only the returned
        // texture.
        Destroy(t1);

        byte[] bytes = tex.EncodeToPNG();
        // ScreenshotNum gives each opening its own file name, e.g. Screenshot3.png on the third
        // opening.
        filename = Application.persistentDataPath + "/Screenshot" + ScreenshotNum + ".png";
        File.WriteAllBytes(filename, bytes);

        return tex;
    }

    /// <summary>
    /// Renders the camera once into a temporary RenderTexture and reads the rect back into a new
    /// RGB24 texture without mipmaps, then resets the camera target and active render texture.
    /// </summary>
    Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        // 创建一个RenderTexture对象
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机
        camera.targetTexture = rt;
        camera.Render();

        // 激活这个rt, 并从中中读取像素。
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素
        screenShot.Apply();

        // 重置相关参数，以使用camera继续在屏幕上显示
        camera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(rt);

        return screenShot;
    }

    /// <summary>
    /// Called by the FadeTo tween in OnEnable once the white cover has faded.
    /// </summary>
    void ShowScreenShot()
    {
        // Shrinks to 70% and moves aside at the same time; the buttons only appear once the move
        // finishes.
        iTween.ScaleTo(screenSprite.gameObject, iTween.Hash("scale", new Vector3(0.7f, 0.7f, 1f), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(screenSprite.gameObject, iTween.Hash("position", new Vector3(-3.91f, -2.08f, -0.1f), "ignoretimescale", true, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "ShowBt"));
    }

    /// <summary>
    /// Share and ShareF only hand off to UmengManager.
    /// </summary>
    void Share()
    {
        UmengManager.Instance.Share();
    }

    void ShareF()
    {
        UmengManager.Instance.ShareF();
    }

    public void Close()
    {
        GameManager.Instance.CloseScene(GameManager.CurrentScene);
    }
}
