/*
 * Drives two looping tutorial animations from Update, chosen by the GameObject's name: "Finger"
 * moves an arrow and flashes two rings, and "Anim" steps a highlight across three line sprites.
 * Both measure elapsed real time against the shared accept timestamp, so Time.timeScale does not
 * affect them, and each restarts its cycle by resetting accept. Objects with any other name do
 * nothing.
 */
using UnityEngine;

public class AnimationPlayer : MonoBehaviour {

	float accept;
	int index;
	/// <summary>
	/// Looked up only when the object is named "Anim"; PlayLine depends on them being set.
	/// </summary>
	GameObject sp1,sp2,sp3;
	// Use this for initialization
	void Awake () {
		if(gameObject.name != "Finger")
		{
			if(gameObject.name == "Anim")
			{
				sp1 = 	transform.FindChild("Sprite1").gameObject;
				sp2 = 	transform.FindChild("Sprite2").gameObject;
				sp3 = 	transform.FindChild("Sprite3").gameObject;
			}	
		}
	}

	void OnEnable() {
		accept = Time.realtimeSinceStartup;
	}
	void PlayAnim()
	{
		if(gameObject.name == "Finger")
		{
			PlayFingerAnim();
		}
		else if(gameObject.name == "Anim")
		{
			PlayLine();
		}
	}
	void PlayAnimation()
	{
		if(gameObject.name == "Finger")
		{
			transform.FindChild("ShowPromptArrowSprite").GetComponent<TweenPosition>().enabled = true;
		}
	}
	/// <summary>
	/// Runs a 1.5 s cycle: at 0.45 s the arrow tween stops and the arrow snaps to a fixed spot,
	/// Round1 shows at 0.6 s and Round2 at 1.0 s, and at 1.5 s both rings hide, the timer resets
	/// and PlayAnimation restarts the tween.
	/// </summary>
	void PlayFingerAnim()
	{
		//手移动时间控制
		if(Time.realtimeSinceStartup - accept >= 0.45)
		{
			transform.FindChild("ShowPromptArrowSprite").GetComponent<TweenPosition>().enabled = false;
			transform.FindChild("ShowPromptArrowSprite").localPosition = new Vector3(7.51f,23.97f,0);
		}		
		if(Time.realtimeSinceStartup - accept >= 0.6)
		{
			transform.FindChild("Round1").gameObject.SetActive(true);
		}
		if(Time.realtimeSinceStartup - accept >= 1)
		{
			transform.FindChild("Round2").gameObject.SetActive(true);
		}
		//按钮圆圈1.5秒，
		if(Time.realtimeSinceStartup - accept >= 1.5)
		{
			accept = Time.realtimeSinceStartup;
			transform.FindChild("Round1").gameObject.SetActive(false);
			transform.FindChild("Round2").gameObject.SetActive(false);
			transform.FindChild("ShowPromptArrowSprite").GetComponent<TweenPosition>().enabled = false;
			PlayAnimation();
		}
	}
	
	/// <summary>
	/// The checks are not exclusive, so every passed threshold runs each frame and later blocks
	/// win. At 0.75 s the 0.7 block re-shows all three with sp2 opaque. At 0.85 s only sp2 is left.
	/// sp3 takes over at 1.1 s and stays alone from 1.2 s until 0.3 s into the next cycle.
	/// </summary>
	void PlayLine()
	{
		if(Time.realtimeSinceStartup - accept >= 0.3)
		{
			sp1.SetActive(true);
			sp2.SetActive(true);
			sp3.SetActive(true);
			sp1.GetComponent<UISprite>().color = new Color(1,1,1,1);
			sp2.GetComponent<UISprite>().color = new Color(1,1,1,0.2f);
			sp3.GetComponent<UISprite>().color = new Color(1,1,1,0.2f);
		}
		if(Time.realtimeSinceStartup - accept >= 0.4)
		{
			sp2.SetActive(false);
			sp3.SetActive(false);
		}
		if(Time.realtimeSinceStartup - accept >= 0.7)
		{
			
			sp1.SetActive(true);
			sp2.SetActive(true);
			sp3.SetActive(true);
			sp1.GetComponent<UISprite>().color = new Color(1,1,1,0.2f);
			sp2.GetComponent<UISprite>().color = new Color(1,1,1,1);
			sp3.GetComponent<UISprite>().color = new Color(1,1,1,0.2f);
		}
		if(Time.realtimeSinceStartup - accept >= 0.8)
		{
			sp1.SetActive(false);
			sp3.SetActive(false);
		}
		if(Time.realtimeSinceStartup - accept >= 1.1)
		{
			sp1.SetActive(true);
			sp2.SetActive(true);
			sp3.SetActive(true);
			sp1.GetComponent<UISprite>().color = new Color(1,1,1,0.2f);
			sp2.GetComponent<UISprite>().color = new Color(1,1,1,0.2f);
			sp3.GetComponent<UISprite>().color = new Color(1,1,1,1);
		}
		if(Time.realtimeSinceStartup - accept >= 1.2)
		{
			
			sp1.SetActive(false);
			sp2.SetActive(false);
			accept = Time.realtimeSinceStartup;
		}		
	}
	// Use this for initialization
	void Start () {
		accept = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		PlayAnim();
	}

}
