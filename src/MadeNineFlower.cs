/*
 * Builds a flower from a stem, an animated leaf and a rotating head that carries eight equation
 * petals, and reveals those petals one at a time. setData must run first: it creates the images
 * and, through setEq, eight hidden MadeNineEq children under flowerContain, and exposes the first
 * petal's handItem. setEqWhithIndex stops the leaf animation, records the index, turns the head 45
 * degrees and then shows that petal; closeDenghao acts on the petal recorded there. playYezi plays
 * a star particle effect, loops the leaf frames and gives the whole flower a short sway.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class MadeNineFlower : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public string mType { get; set; }

	RawImage yezi { get; set; }//叶子

	GameObject flowerContain{get;set;}//花干容器

	/// <summary>
	/// Petals are stored in creation order, so index 0 is the petal for number 1; setEqWhithIndex
	/// and closeDenghao index straight into this list.
	/// </summary>
	List<MadeNineEq> eqList = new List<MadeNineEq> ();
	public void setData (string type)
	{
		mType = type;
		var gan = UguiMaker.newRawImage ("gan", transform, "madenine_texture", "flower_gan");
		gan.transform.localPosition = new Vector3 (0, 85, 0);
		yezi = UguiMaker.newRawImage ("yezi", transform, "madenine_texture", "ye_1");
		yezi.transform.localPosition = new Vector3 (0, 30, 0);
		flowerContain = UguiMaker.newGameObject ("flowerContain", transform);
		flowerContain.transform.localPosition = new Vector3 (0, 351, 0);
		var sp = UguiMaker.newRawImage ("flower", flowerContain.transform, "madenine_texture", "flower_" + type);
		var centertype = UguiMaker.newImage ("centertype",transform,"madenine_sprite","num_" + type);
		centertype.transform.localPosition = new Vector3 (0, 351, 0);
		// Runs for i = 1 to 8, creating eight petals.
		for (int i = 1; i < 9; i++) {
			setEq (i);
		}
	}

	ParticleSystem mOKBtn_Effect {get; set; }
	/// <summary>
	/// 开始播放树叶
	/// </summary>
	public void playYezi ()
	{
		// The effect is created on the first call only and reused after that.
		if (null == mOKBtn_Effect) {
			//加载星星爆炸特效
			mOKBtn_Effect = ResManager.GetPrefab("effect_star0","effect_star1").GetComponent<ParticleSystem>();
			UguiMaker.InitGameObj (mOKBtn_Effect.gameObject, transform, "okbtn_effect", new Vector3 (0, 351), Vector3.one);
		}

		mOKBtn_Effect.Play ();

		// Started by name so that stopYezi can stop it with StopCoroutine by the same name.
		StartCoroutine ("TPlayYesi");

		StartCoroutine ("TFlowerPass");
	}

	/// <summary>
	/// 结束叶子的播放
	/// </summary>
	public void stopYezi ()
	{
		StopCoroutine ("TPlayYesi");
	}

	IEnumerator TPlayYesi ()
	{
		int index = 0;
		while (true) {
			index++;
			// index starts at 1, so the frames cycle ye_2, ye_3, ye_1, ... every 0.1 seconds until
			// stopYezi stops the loop.
			int yeziIndex = index % 3 + 1;
			yezi.texture = ResManager.GetTexture ("madenine_texture", "ye_" + yeziIndex,LoadResourcesEnum.Ab);
			yezi.SetNativeSize ();
			yield return new WaitForSeconds (0.1f);
		}
	}

	/// <summary>
	/// 实例创建的手柄
	/// </summary>
	/// <value>The hand item.</value>
	public MadeNineNumItem handItem{ get; set; }

	void setEq (int _num1)
	{
		MadeNineEq mEq = UguiMaker.newGameObject ("eq_" + _num1,flowerContain.transform).AddComponent<MadeNineEq> ();
		mEq.setData (mType, _num1);
		// Petal n is turned -(n-1)*45 degrees, so petal 3 sits at -90. Each later index turns the
		// head by +45, so after k calls in order, the petal at index k has zero net rotation.
		mEq.transform.localEulerAngles = new Vector3 (0, 0, -(_num1 - 1) * 45);
		mEq.gameObject.SetActive (false);
		eqList.Add (mEq);

		if (_num1 == 1) {
			handItem = mEq.handItem;
		}
	}

	/// <summary>
	/// 关闭花瓣的等号
	/// </summary>
	public void closeDenghao ()
	{
		eqList [mCurrIndex].closeDenghao ();
	}

	int mCurrIndex { get; set; }
	/// <summary>
	/// 设置一个等式以及的翻转
	/// </summary>
	public void setEqWhithIndex (int index)
	{
		stopYezi ();
		mCurrIndex = index;
		StartCoroutine (TRotationFlower (index));
	}

	IEnumerator TRotationFlower (int index)
	{
		// Index 0 shows the first petal without turning the head.
		if (index != 0) {
			Vector3 startAngle = flowerContain.transform.localEulerAngles;
			Vector3 endAngle = startAngle + new Vector3 (0, 0, 45);
			for (float i = 0; i < 1; i+=0.05f) {
				flowerContain.transform.localEulerAngles = Vector3.Lerp (startAngle, endAngle, i);
				yield return new WaitForSeconds (0.01f);
			}
			flowerContain.transform.localEulerAngles = endAngle;
		}
		eqList [index].gameObject.SetActive (true);
	}

	IEnumerator TFlowerPass ()
	{
		for (float i = 0; i < 1; i+=0.01f) {
			// i advances in steps of 0.01, about 100 steps, and sin(4πi) gives two full swings of
			// ±10 degrees before the rotation is reset to zero.
			transform.localEulerAngles = new Vector3 (0, 0, 10 * Mathf.Sin (Mathf.PI * 4 * i));
			yield return new WaitForSeconds (0.01f);
		}
		transform.localEulerAngles = Vector3.zero;
	}

}
