/*
 * Runs a shower whose tap starts or stops every spray and makes the water level rise or drain a
 * little each frame. The on flag is the only state shared between the tap handler and Update.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Tween = DG.Tweening.Tween;

public class ShowerSwitch : Switch 
{
    public Particle2DSystem ParticleSystem;

    public Particle2DSystem[] particleSystems;

    public Transform water;

    public Transform waterFront;

    /// <summary>
    /// Upper limit for both mask heights, taken from the water sprite's texture: a 250-pixel-tall
    /// texture gives 2.5.
    /// </summary>
    private float maxWaterHeight;

    private bool on;

    void Start ()
    {
        // Starts in the state the main spray is set to, so a spray that plays on awake begins
        // filling at once.
        on = ParticleSystem.playOnAwake;
        maxWaterHeight = water.GetComponent<SpriteRenderer> ().sprite.texture.height / 100.0f;
        ScheduleManager.Schedule (() => 
            CheckOn (), 0.1f, false, 1);
    }

    void Update ()
    {
        if (on) 
        {
            water.GetComponent<SpriteMask> ().maskSize.height += 0.01f;
            waterFront.GetComponent<SpriteMask> ().maskSize.height += 0.01f;

            // Only the back mask is tested, because both masks change by the same step; past the
            // cap, both are clamped to it.
            if (water.GetComponent<SpriteMask> ().maskSize.height > maxWaterHeight) {
                water.GetComponent<SpriteMask> ().maskSize.height = maxWaterHeight;
                waterFront.GetComponent<SpriteMask> ().maskSize.height = maxWaterHeight;
            }
        }
        else 
        {
            water.GetComponent<SpriteMask> ().maskSize.height -= 0.01f;
            waterFront.GetComponent<SpriteMask> ().maskSize.height -= 0.01f;

            // Draining clamps at zero in the same way, so the height never goes negative.
            if (water.GetComponent<SpriteMask> ().maskSize.height < 0) {
                water.GetComponent<SpriteMask> ().maskSize.height = 0;
                waterFront.GetComponent<SpriteMask> ().maskSize.height = 0;
            }
        }
    }

    public void OnSwitch (SpriteTouch spriteTouch)
    {
        // Turning off costs nothing, while turning on happens only when UseElectric succeeds;
        // otherwise the tap is ignored.
        if (on)
            TurnOff ();
        else if (UseElectric())
            TurnOn ();
    }

    protected override void TurnOn ()
    {
        base.TurnOn ();

        on = true;
        ParticleSystem.Play ();
        for (int i = 0; i < particleSystems.Length; i++)
            particleSystems [i].Play ();
    }

    protected override void TurnOff ()
    {
        base.TurnOff ();

        on = false;
        ParticleSystem.Stop (false);
        for (int i = 0; i < particleSystems.Length; i++)
            particleSystems [i].Stop (false);
    }
}
