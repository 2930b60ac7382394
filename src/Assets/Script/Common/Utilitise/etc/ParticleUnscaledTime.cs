/*
 * Keeps a ParticleSystem moving at real-time speed while Time.timeScale is below 1 by stepping it
 * by hand each frame, then resumes normal playback once time is back at full speed.
 */
using UnityEngine;

public class ParticleUnscaledTime : MonoBehaviour
{
    ParticleSystem particleSystems;

    bool isUnscale = true;

    void Awake()
    {
        particleSystems = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if(Time.timeScale < 1)
        {
            isUnscale = true;
            // Advances by unscaled time, with children included and without restarting.
            particleSystems.Simulate(Time.unscaledDeltaTime, true, false);
        }
        else
        {
            // Because isUnscale starts true, the first full-speed frame calls Play once; later
            // frames skip it.
            if (isUnscale)
            {
                isUnscale = false;
                particleSystems.Play();
            }
        }
    }
}
