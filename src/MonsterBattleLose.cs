/*
 * Shows an end panel over the whole screen. setData adds a 60% black cover the size of the screen
 * and builds a container holding the pass, light and hard textures and the again and exit buttons.
 * It then calls show, which activates the object and runs TShow. TShow pops the container from
 * zero scale to 1.3, settles it back to 1 and then starts TPlayLight. close deactivates the object
 * and stops both coroutines by name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MonsterBattleLose : MonoBehaviour{
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	GameObject contain{get;set;}
	
	UnityEngine.UI.RawImage mLight{get;set;}
	/// <summary>
	/// Degrees added to the light's z rotation at each step, about every 0.01 s.
	/// </summary>
	float speed = 5;
	public void setData()
	{
		UnityEngine.UI.Image bg = UguiMaker.newImage("bg",this.transform,"public","white",true,LoadResourcesEnum.Ab);
		bg.rectTransform.sizeDelta = new Vector2(GlobalParam.screen_width,GlobalParam.screen_height);
		Color bgcor = Color.black;
		bgcor.a = 0.6f;
		bg.color = bgcor;
		
		contain = UguiMaker.newGameObject("contain",this.transform);
		// The content stays hidden until TShow scales it up.
		contain.transform.localScale = Vector3.zero;
		UnityEngine.UI.RawImage st = UguiMaker.newRawImage("pass",contain.transform,"monsterbattle_texture","pass",true);
		mLight = UguiMaker.newRawImage("light",contain.transform,"monsterbattle_texture","light",true);
		UnityEngine.UI.RawImage pe = UguiMaker.newRawImage("hard",contain.transform,"monsterbattle_texture","hard",true);
		
		
		// The button sprite name carries the suffix returned by ApkInfo.GetTipsLastName.
		UnityEngine.UI.Image again = UguiMaker.newImage("again",contain.transform,"monsterbattle_sprite","btn_again"+ApkInfo.GetTipsLastName(),true,LoadResourcesEnum.Ab);
		again.transform.localPosition = new Vector3(-113,-113,0);
		// The action runs when the button is pressed, and the release handler does nothing.
		EventTriggerListener.Get(again.gameObject).onDown = BlockDownAgain;
		EventTriggerListener.Get(again.gameObject).onUp = BlockUpAgain;
		
		UnityEngine.UI.Image exit = UguiMaker.newImage("exit",contain.transform,"monsterbattle_sprite","btn_exit"+ApkInfo.GetTipsLastName(),true,LoadResourcesEnum.Ab);
		exit.transform.localPosition = new Vector3(113,-113,0);
		EventTriggerListener.Get(exit.gameObject).onDown = BlockDownExit;
		EventTriggerListener.Get(exit.gameObject).onUp = BlockUpExt;
		
		
		show();
		
	}
	
	void BlockDownAgain(GameObject go)
	{
		MonsterBattleCtr.mTransform.mOnAgain();
	}
	void BlockUpAgain(GameObject go)
	{
		
	}
	void BlockDownExit(GameObject go)
	{
		MonsterBattleCtr.mTransform.mOnExit();
	}
	void BlockUpExt(GameObject go)
	{
		
	}
	
	public void show()
	{
		this.gameObject.active = true;
		// The coroutine is started by its string name so that close can stop it with StopCoroutine
		// using the same name.
		StartCoroutine("TShow");
	}
	
	public void close()
	{
		this.gameObject.active = false;
		StopCoroutine("TShow");
		StopCoroutine("TPlayLight");
	}
	
	IEnumerator TPlayLight()
	{
		Vector3 angle = new Vector3(0,0,0);
		// The loop never ends on its own and keeps spinning until close stops it.
		while(true){
			angle.z = angle.z + speed;
			mLight.transform.localEulerAngles = angle;
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	IEnumerator TShow()
	{
		Vector3 scale1 = Vector3.zero;
		Vector3 scale2 = Vector3.one*1.3f;
		for(float i=0;i<1;i=i+0.1f){
			contain.transform.localScale = Vector3.Lerp(scale1,scale2,i);
			yield return new WaitForSeconds(0.01f);
		}
		contain.transform.localScale = scale2;
		
		scale1 = Vector3.one*1.3f;
		scale2 = Vector3.one;
		for(float i=0;i<1;i=i+0.1f){
			contain.transform.localScale = Vector3.Lerp(scale1,scale2,i);
			yield return new WaitForSeconds(0.01f);
		}
		contain.transform.localScale = scale2;
		
		// The light only starts spinning after both scale steps have finished.
		StartCoroutine("TPlayLight");
		
	}
	
}
