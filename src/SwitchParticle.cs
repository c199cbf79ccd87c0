/*
 * A machine whose power state drives particle systems, a pulsing scale tween and a rotating work
 * sound, restored from PlayerPrefs shortly after start.
 */
using UnityEngine;
using DG;
using DG.Tweening;

public class SwitchParticle : Switch
{
    public Particle2DSystem ParticleSystem;
    public Particle2DSystem[] particleSystems;
    bool on = false;
    public Transform shakeItem;
    public string[] workSoundNames;

    int soundIdx = 0;
    // Start is called before the first frame update
    void Start()
    {
        // Restoring the saved state waits 0.1 s instead of running in Start.
        ScheduleManager.Schedule(()=>{
            CheckOn();
        }, 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDestroy(){
        AudioPlayer.Instance.StopMusicByPath(workSoundName);
    }

    public void OnSwitch(SpriteTouch spriteTouch){
        if(on)
            TurnOff();
        else if(UseElectric())
            TurnOn();

    }

    protected override void TurnOn(){
        base.TurnOn();
        on = true;
        ParticleSystem.Play();
        for(int i = 0; i<particleSystems.Length; ++i){
            particleSystems[i].Play();
        }
        if(shakeItem != null){
            shakeItem.DOScale(1.05f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
        // The index moves before playing, so with three names successive starts play 1, 2, 0.
        // workSoundNames must not be empty, or the modulo divides by zero.
        soundIdx = (soundIdx+1)%workSoundNames.Length;
        AudioPlayer.Instance.PlayMusic(workSoundNames[soundIdx]);
    }
    protected override void TurnOff(){
        base.TurnOff();
        on = false;
        ParticleSystem.Stop();
        for(int i = 0; i<particleSystems.Length; ++i){
            particleSystems[i].Stop();
        }        
        if(shakeItem != null){
            shakeItem.DOKill();
        }
        // Stops the sound that TurnOn picked, because soundIdx changes only in TurnOn.
        AudioPlayer.Instance.StopMusicByPath(workSoundNames[soundIdx]);
    }

}
