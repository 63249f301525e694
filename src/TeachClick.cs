/*
 * Loops the legacy animation without end; PsPlay starts the assigned particle system.
 */
using UnityEngine;

public class TeachClick : MonoBehaviour {

    public ParticleSystem ps;

    void Update()
    {
        if (!animation.isPlaying)
        {
            animation.Play();
        }
    }

    void PsPlay()
    {
        ps.Play();
    }
}
