/*
 * Emits bubble particles and plays a work sound while the object is dragged. Start builds one
 * particle system per bubble entry. The drag callbacks then start, move and stop those systems at
 * the ParticlePos child, and OnDestroy detaches handlers and stops the sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class Detergent : MonoBehaviour
{

    public Particle2DSystem[] bubble;
    List<Particle2DSystem> particle2DSystems;
    public Transform playGoods;
    public string workSoundName;
    // Start is called before the first frame update
    void Start()
    {
        SpriteDrag spriteDrag = GetComponent<SpriteDrag>();
        spriteDrag.OnBeginDragAction += OnDragBegin;
        spriteDrag.OnDragAction += OnDrag;
        spriteDrag.OnEndDragAction += OnDragEnd;

        // The list is filled in the same order as bubble, so indexing by bubble position in
        // OnDragBegin lines up.
        particle2DSystems = new List<Particle2DSystem>();

        for(int i  = 0; i < bubble.Length; i++){
            Particle2DSystem p2d = UIManager.instance.ShowParticle(playGoods,transform.Find("ParticlePos").position,bubble[i].transform);
            particle2DSystems.Add(p2d);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDestroy()
    {
        SpriteDrag spriteDrag = GetComponent<SpriteDrag>();
        spriteDrag.OnBeginDragAction -= OnDragBegin;
        spriteDrag.OnEndDragAction -= OnDragEnd;
        // Stops the sound so that destroying the object in the middle of a drag does not leave it
        // playing.
        AudioPlayer.Instance.StopMusicByPath(workSoundName);
    }
    public void OnDragBegin(SpriteDrag spriteDrag)
    {
        for(int i  = 0; i < bubble.Length; i++){
            // Each system is moved under the detergent's own parent before playing, instead of
            // staying under playGoods.
            particle2DSystems[i].transform.parent = transform.parent;
            particle2DSystems[i].transform.position = spriteDrag.transform.Find("ParticlePos").position;
            particle2DSystems[i].Play();
        }
        AudioPlayer.Instance.PlayMusic(workSoundName);
    }
    public void OnDrag(SpriteDrag spriteDrag)
    {
        for(int i = 0; i < particle2DSystems.Count; i ++){
            particle2DSystems[i].transform.position = spriteDrag.transform.Find("ParticlePos").position;
        }
        
    }
    public void OnDragEnd(SpriteDrag spriteDrag)
    {
        for(int i  = 0; i < particle2DSystems.Count; i++){
            particle2DSystems[i].Stop();
        }
        AudioPlayer.Instance.StopMusicByPath(workSoundName);
    }
}
