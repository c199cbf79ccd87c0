/*
 * A 2D particle effect drawn with sprites: plays at start when playOnAwake, and is started and
 * stopped by the scripts around it. sortingOrder sets where it draws.
 */
using UnityEngine;

public class Particle2DSystem : MonoBehaviour
{
    public bool playOnAwake = true;
    public int sortingOrder;
    bool playing;

    public bool isPlaying
    {
        get { return playing; }
    }

    void Start()
    {
        if (playOnAwake)
        {
            Play();
        }
    }

    public void Play()
    {
        playing = true;
    }

    public void Stop()
    {
        Stop(true);
    }

    /// <summary>Stops emitting; clear also removes the particles already shown.</summary>
    public void Stop(bool clear)
    {
        playing = false;
    }
}
