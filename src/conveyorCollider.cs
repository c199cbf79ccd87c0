/*
 * Runs the coal-burning chain: coal that touches the belt's trigger is taken over, lowered,
 * replaced at its source, carried off and destroyed, then the plant animations play in turn and
 * the electricity meter is charged. Update scrolls the belt texture, Start plays the belt sound
 * and an optional hint, and OnDestroy stops sounds the chain may leave running.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class conveyorCollider : MonoBehaviour {
	//传送带轨道图层
	public Transform coalTankAnimation;
	public Transform fireAnimation;
	public Transform bubbleAnimation;
	public Transform turbineAnimation;
	public Transform boxopenAnimation;
	public Transform boxcloseAnimation;
	public Transform lightAnimation;
	public Transform transformerAnimation;

	private int burncoalNum=0;
	public Transform tips;
	public Transform tipbeginPos;
	private bool isfirstPlay = true;
	public bool isfirstcharge=true;

	/// <summary>
	/// Only objects named exactly coal2 or coal3 are handled; both branches run the same steps and
	/// differ only in which replacement is spawned.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collision)
    {    	
		if(collision.gameObject.name == "coal2"){
			tips.gameObject.SetActive(false);
			// Disabling the collider first keeps the piece from triggering again while it rides
			// the belt, and disabling SpriteDrag stops the player from pulling it off.
			collision.transform.GetComponent<BoxCollider2D>().enabled = false;
			collision.transform.SetParent(this.transform);
			collision.GetComponent<SpriteRenderer>().sortingOrder = 2;
			collision.GetComponent<SpriteDrag>().enabled = false;
			coalTankAnimation.GetComponent<Animator>().CrossFade("blink",0.01f);
			// Drops the piece to belt height y 0.39 in half a second, respawns a replacement, then
			// slides it to x -9.24 over one second before it burns.
			collision.transform.DOMoveY(0.39f,0.5f).OnComplete(delegate (){
        		GenerateCoal2();
        		collision.transform.DOMoveX(-9.24f,1f).OnComplete(delegate (){
        			fireAnimation.GetComponent<Animator>().CrossFade("fire",0.01f);
        			AudioPlayer.Instance.PlaySound("fire_sound",1);
        			Destroy(collision.gameObject);
			        // The two-second fade of the belt's own sprite to full alpha serves as the
			        // wait before the boiler sequence and charging run in its completion callback.
			        this.GetComponent<SpriteRenderer>().DOFade (1, 2)
			        .OnComplete (delegate () {
						
						coalTankAnimation.GetComponent<Animator>().CrossFade("normal",0.01f);
						fireAnimation.GetComponent<Animator>().CrossFade("normal",0.01f);
			            StartCoroutine(showAnimation());
			             
			             if(isfirstPlay){
			            	isfirstPlay = false;
			            }
			             if(isfirstcharge){
						    ElectricityManager.instance.PlayAddAnimation(transform.position);
						    // The check comes before adding 20, so at 80 one coal brings the meter
						    // to 100 and later coal adds nothing; isfirstcharge turns false once
						    // five coals have burnt.
						    if(GameData.instance.GetelectricNum()<100){
						    	GameData.instance.AddElectricNum(20);
						    }
						    burncoalNum++;
			                if(burncoalNum==5){
			                   Debug.Log("充电完成！");
			                   isfirstcharge=false;
			                }
			            }			
			        });    
			     });
			 });
		}
		if(collision.gameObject.name == "coal3"){
			tips.gameObject.SetActive(false);
			collision.transform.GetComponent<BoxCollider2D>().enabled = false;
			collision.transform.SetParent(this.transform);
			collision.GetComponent<SpriteRenderer>().sortingOrder = 2;
			collision.GetComponent<SpriteDrag>().enabled = false;
			coalTankAnimation.GetComponent<Animator>().CrossFade("blink",0.01f);
			collision.transform.DOMoveY(0.39f,0.5f).OnComplete(delegate (){
        		GenerateCoal3();
        		collision.transform.DOMoveX(-9.24f,1f).OnComplete(delegate (){
        			fireAnimation.GetComponent<Animator>().CrossFade("fire",0.01f);
        			AudioPlayer.Instance.PlaySound("fire_sound",1);
        			Destroy(collision.gameObject);
			        this.GetComponent<SpriteRenderer>().DOFade (1, 2)
			        .OnComplete (delegate () {
						
						coalTankAnimation.GetComponent<Animator>().CrossFade("normal",0.01f);
						fireAnimation.GetComponent<Animator>().CrossFade("normal",0.01f);
			            StartCoroutine(showAnimation());
			             
			             if(isfirstPlay){
			            	isfirstPlay = false;
			            }
			             if(isfirstcharge){
						    ElectricityManager.instance.PlayAddAnimation(transform.position);
						    if(GameData.instance.GetelectricNum()<100){
						    	GameData.instance.AddElectricNum(20);
						    }
						    burncoalNum++;
			                if(burncoalNum==5){
			                   Debug.Log("充电完成！");
			                   isfirstcharge=false;
			                }
			            }			
			        });    
			     });
			 });
		}
        
    }
	// Use this for initialization
	void Start () {
		AudioPlayer.Instance.PlayMusic("conveyor_sound",1,true);
		// The hint tween loops forever (-1) from tipbeginPos toward the belt and is hidden by the
		// first coal that arrives.
		if(TipsManager.instance.GetfirePowergame())
		{
			tips.transform.position=tipbeginPos.position;
			tips.transform.DOLocalMove(this.transform.position,2).SetLoops(-1);
			tips.gameObject.SetActive(true);
		}
	}
	
	void OnDestroy(){
		AudioPlayer.Instance.StopSound("boiler_fire_sound");
		AudioPlayer.Instance.StopSound("fire_sound");
		AudioPlayer.Instance.StopSound("steam_bubble_sound");
		AudioPlayer.Instance.StopSound("turbine_sound");
		AudioPlayer.Instance.StopSound("generator_sound");

	}
	/// <summary>
	/// The prefab's own position is read before instantiating and reused as the local position
	/// under Dynimic/coalcar, found three parents up, so the new piece appears where the prefab was
	/// authored.
	/// </summary>
	void GenerateCoal2(){
		GameObject coal = Resources.Load("GamePrefab/1_firepowerplant/coal2") as GameObject;
		Vector3 pos = coal.transform.position;
		coal = GameObject.Instantiate(coal);
		coal.transform.SetParent(transform.parent.parent.parent.transform.Find("Dynimic/coalcar").transform);
		coal.transform.localScale = new Vector3(1,1,1);
		// Renaming drops the (Clone) suffix Instantiate adds, which the name checks in
		// OnTriggerEnter2D depend on.
		coal.name ="coal2";
		coal.transform.localPosition = pos;
	}
	
	void GenerateCoal3(){
		GameObject coal = Resources.Load("GamePrefab/1_firepowerplant/coal3") as GameObject;
		Vector3 pos = coal.transform.position;
		coal = GameObject.Instantiate(coal);
		coal.transform.SetParent(transform.parent.parent.parent.transform.Find("Dynimic").transform);
		coal.transform.localScale = new Vector3(1,1,1);
		coal.name ="coal3";
		coal.transform.localPosition = pos;
	}
	// Update is called once per frame
	void Update () {
		// Shifts the texture offset by -0.1 per second of game time, e.g. -1 after ten seconds, so
		// the belt appears to move without moving the object.
		GetComponent<SpriteRenderer>().material.SetTextureOffset("_MainTex",new Vector2(Time.time*-0.1f,0));
	}

	/// <summary>
	/// Plays the plant stages one second apart: steam bubbles, turbine, generator fan and dynamo,
	/// light, then transformer, about five seconds in all.
	/// </summary>
	IEnumerator showAnimation()
	{
		AudioPlayer.Instance.StopSound("boiler_fire_sound");
		yield return new WaitForSeconds(1f);
		bubbleAnimation.GetComponent<Animator>().CrossFade("bubble",0.01f);
		AudioPlayer.Instance.StopSound("fire_sound");
		AudioPlayer.Instance.PlaySound("steam_bubble_sound",1);		
		yield return new WaitForSeconds(1f);
		AudioPlayer.Instance.PlaySound("turbine_sound",1);
		turbineAnimation.GetComponent<DOTweenAnimation>().DOPlay();
		yield return new WaitForSeconds(1f);
		AudioPlayer.Instance.PlaySound("generator_sound",1);
		// A hidden box is briefly activated so its tween and animator can be started, then hidden
		// again, leaving it running when the cabinet opens.
		if(!boxopenAnimation.gameObject.activeSelf){
			boxopenAnimation.gameObject.SetActive(true);
			boxopenAnimation.Find("machine_fan1").GetComponent<DOTweenAnimation>().DOPlay();
			boxopenAnimation.gameObject.SetActive(false);
		}else{
			boxopenAnimation.Find("machine_fan1").GetComponent<DOTweenAnimation>().DOPlay();
		}
		if(!boxcloseAnimation.gameObject.activeSelf){
			boxcloseAnimation.gameObject.SetActive(true);
			boxcloseAnimation.Find("dynamo_close1").GetComponent<DOTweenAnimation>().DOPlay();
			boxcloseAnimation.Find("dynamo_close3").GetComponent<Animator>().CrossFade("blink",0.01f);
			boxcloseAnimation.gameObject.SetActive(false);
		}else{
			boxcloseAnimation.Find("dynamo_close1").GetComponent<DOTweenAnimation>().DOPlay();
			boxcloseAnimation.Find("dynamo_close3").GetComponent<Animator>().CrossFade("blink",0.01f);
		}
		// Tells the cabinet's dynamoCon that later switches to the closed view must restart the
		// blink.
		boxopenAnimation.parent.GetComponent<dynamoCon>().SetisShowBlink();
		yield return new WaitForSeconds(1f);
		lightAnimation.GetComponent<Animator>().CrossFade("blink",0.01f);
		yield return new WaitForSeconds(1f);
		transformerAnimation.GetComponent<DOTweenAnimation>().DOPlay();
	}
}
