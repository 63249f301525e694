/*
 * Loops the object's legacy animation while bo_play is set. OpenLine and StopLine change that flag
 * only when the passed id equals LineId, so one call can be sent to many lines.
 */
using UnityEngine;

public class JumpLine : MonoBehaviour {

    public static JumpLine Instance;

    public bool bo_play;
    public int LineId;

    private ParticleSystem ps;

    void Start()
    {
        Instance = this;
        ps = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        // Restarts the animation on any frame it has stopped, so playback repeats until bo_play is
        // cleared.
        if (!animation.isPlaying && bo_play)
        {
            animation.Play();
        }
    }

    public void OpenLine(int id)
    {
        if (id == LineId)
        {
            bo_play = true;
        }
    }

    public void StopLine(int id)
    {
        if (id == LineId)
        {
            bo_play = false;
        }
    }

    void PsPlay()
    {
        ps.startColor = new Color(1f, 1f, 1f, 1f);
    }

    void PsStop()
    {
        ps.startColor = new Color(1f, 1f, 1f, 0f);
    }
}
