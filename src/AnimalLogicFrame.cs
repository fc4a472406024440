/*
 * Runs a 3x3 grid of animal cells: the first animal_num0 cells, counted row by row from the top
 * left, show animal_id0, the last animal_num1 cells show animal_id1, and the cells between stay
 * empty. Init must run first because it builds the nine background buttons, the nine head images
 * and the outer frame button. Flush fills in the heads, and ShowHeadSpine swaps them for spawned
 * prefabs kept in mSpine until CleanSpine removes them. The colour methods tint the backgrounds.
 * Clicks are passed on to AnimalLogicCtl.instance, and Guanka2Check tests whether the heads shown
 * match the expected layout.
 */
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class AnimalLogicFrame : MonoBehaviour {

	public RectTransform mRtran;
	public Button mFrame;
	public List<Image> mHead=new List<Image>();
	public List<Button> mFrameBg=new List<Button>();
	public int animal_num0;
	public int animal_num1;
	public int animal_id0;
	public int animal_id1;


	/// <summary>
	/// Set by SetColor(int) and read by SetColor(float) to choose the fade hue; only 0 and 1 have
	/// cases.
	/// </summary>
	public int color_type = 0;//0 blue, 1 red
	public List<GameObject> mSpine = new List<GameObject>();

	public Color32 col_red = new Color32(255,81,81,255);
	public Color32 col_blue = new Color32(81,161,255,255);
	public Color32 col_zi = new Color32(188,81,255,255);


	public void Init(){

		
		mRtran=transform.gameObject.GetComponent<RectTransform>();

		// Nine positions listed row by row, so index i is row i/3 and column i%3; Flush, the tint
		// methods and OnClk all rely on this order.
		List<Vector3> pp = new List<Vector3> ();
		pp.Add (new Vector3 (-99, 99.22f, 0));
		pp.Add (new Vector3 (-2, 99.22f, 0));
		pp.Add (new Vector3 (95, 99.22f, 0));

		pp.Add (new Vector3 (-99, 2, 0));
		pp.Add (new Vector3 (-2, 2, 0));
		pp.Add (new Vector3 (95, 2, 0));

		pp.Add (new Vector3 (-99, -95.0f, 0));
		pp.Add (new Vector3 (-2, -95f, 0));
		pp.Add (new Vector3 (95, -95f, 0));



		// Each background is created before its head, so the head draws over it; mFrame is created
		// after the loop, so it draws on top of every cell.
		for (int i = 0; i < 9; i++) {
			Button tmp_btn;
			tmp_btn = UguiMaker.newButton ("bg" + i, transform, "animallogic_sprite", "frame_bg",LoadResourcesEnum.Ab);
			tmp_btn.image.rectTransform.anchoredPosition = pp [i];
			tmp_btn.transition = Selectable.Transition.None;
			mFrameBg.Add (tmp_btn);

			Image tmp_im;
			tmp_im = UguiMaker.newImage ("head" + i, transform, "aa_animal_head", "1",false,LoadResourcesEnum.Ab);
			tmp_im.rectTransform.anchoredPosition = pp [i];
			tmp_im.transform.localScale = new Vector3 (0.7f, 0.7f, 1);
			mHead.Add (tmp_im);
		}

		// Has to come after the loop, because SetColor indexes all nine entries of mFrameBg.
		SetColor (0);
			
		mFrame = UguiMaker.newButton ("mFrame", transform, "animallogic_sprite", "frame",LoadResourcesEnum.Ab);
		mFrame.onClick.AddListener(OnClkBtn);
		mFrame.transition = Selectable.Transition.None;

		mFrameBg [0].onClick.AddListener (OnClk0);
		mFrameBg [1].onClick.AddListener (OnClk1);
		mFrameBg [2].onClick.AddListener (OnClk2);
		mFrameBg [3].onClick.AddListener (OnClk3);
		mFrameBg [4].onClick.AddListener (OnClk4);
		mFrameBg [5].onClick.AddListener (OnClk5);
		mFrameBg [6].onClick.AddListener (OnClk6);
		mFrameBg [7].onClick.AddListener (OnClk7);
		mFrameBg [8].onClick.AddListener (OnClk8);
	}

	public void Flush(int _animal_num0, int _animal_num1,int _animal_id0,int _animal_id1){
		animal_num0 = _animal_num0;
		animal_num1 = _animal_num1;

		animal_id0 = _animal_id0;
		animal_id1 = _animal_id1;

		Flush (animal_num0, animal_num1);
	}

	/// <summary>
	/// Example: with num0=3 and num1=2, cells 0-2 show id0, cells 3-6 are hidden and cells 7-8 show
	/// id1. If num0+num1 is more than 9, the middle loop is skipped and id1 fills from cell num0
	/// onward.
	/// </summary>
	public void Flush(int _animal_num0, int _animal_num1){

		animal_num0 = _animal_num0;
		animal_num1 = _animal_num1;

		int i;
		for (i= 0; i < animal_num0; i++) {
			mHead [i].gameObject.SetActive (true);
			mHead[i].sprite=ResManager.GetSprite("aa_animal_head", animal_id0.ToString(),LoadResourcesEnum.Ab);
		}
		for (; i < 9- animal_num1; i++) {
			mHead [i].gameObject.SetActive (false);
		}
		for (; i < 9; i++) {
			mHead [i].gameObject.SetActive (true);
			mHead[i].sprite=ResManager.GetSprite("aa_animal_head", animal_id1.ToString(),LoadResourcesEnum.Ab);
		}
	}

	public void HideHead(){
		for (int i = 0; i < mHead.Count; i++) {
			mHead [i].gameObject.SetActive (false);
		}
	}

	public void ShowHead(){
		Flush (animal_num0,animal_num1);
	}

	/// <summary>
	/// Hides every head, then spawns one prefab at scale 0.24 on each occupied cell's head
	/// position. mSpine keeps growing, so a second call without CleanSpine stacks more prefabs.
	/// </summary>
	public void ShowHeadSpine(){

		HideHead ();

		int i;
		for (i= 0; i < animal_num0; i++) {
			GameObject go;
			go=ResManager.GetPrefab("animalhead_prefab","center_"+MDefine.GetAnimalNameByID_EN(animal_id0));
			//前景
			UguiMaker.InitGameObj (go.gameObject, transform, "spine",
				mHead [i].rectTransform.anchoredPosition3D, new Vector3 (0.24f, 0.24f, 1));

			mSpine.Add (go);
		}
		for (; i < 9- animal_num1; i++) {
			mHead [i].gameObject.SetActive (false);
		}
		for (; i < 9; i++) {
			GameObject go;
			go=ResManager.GetPrefab("animalhead_prefab","center_"+MDefine.GetAnimalNameByID_EN(animal_id1));
			//前景
			UguiMaker.InitGameObj (go.gameObject, transform, "spine",
				mHead [i].rectTransform.anchoredPosition3D, new Vector3 (0.24f, 0.24f, 1));

			mSpine.Add (go);
		}
	}



	#region call backs
	public void OnClkBtn(){
		AnimalLogicCtl.instance.callbackkGuanka1_OnClk (this);
	}



	#endregion




	/// <summary>
	/// Any other type value is stored in color_type but leaves the colours unchanged.
	/// </summary>
	public void SetColor(int type){
		color_type = type;
		switch (type) {
		case 0:
			for (int i = 0; i < 9; i++) {
				mFrameBg [i].image.color = col_blue;
			}
			break;
		case 1:
			for (int i = 0; i < 9; i++) {
				mFrameBg [i].image.color = col_red;
			}
			break;

		}
	}

	//动物头渐变
	//边框渐变
	public void SetColor(float p){
		Color c_frame = Color.Lerp(new Color(1,1,1,0),new Color(1,1,1,1),p);
		Color32 c_frame_bg = new Color32(255,255,255,255);
		switch (color_type) {
		case 0:
			c_frame_bg = Color32.Lerp (new Color32 (81, 161, 255,0), new Color32 (81, 161, 255,255) ,
				p);
			break;
		case 1:
			c_frame_bg = Color32.Lerp (new Color32 (255, 81, 81,0), new Color32 (255, 81, 81,255) ,
				p);
			break;
		}

		// Indexes mFrameBg by mHead's count, which works because Init gives both lists nine
		// entries.
		for (int i = 0; i < mHead.Count; i++) {
			mHead[i].color = c_frame;
			mFrameBg[i].image.color = c_frame_bg;
		}
		mFrame.image.color = c_frame;
	}

	public void Blue2Red(){
		StartCoroutine (TBlue2Red ());
	}

	/// <summary>
	/// Despite the name, this goes from red to blue: t rises by 0.05 per step with a wait of at
	/// least 0.01s, so about 20 steps. The last loop sets exact blue, because t stops before
	/// reaching 1.
	/// </summary>
	IEnumerator TBlue2Red(){
		float t = 0;
		while (t < 1) {
			// This local hides the field of the same name and holds the colour part way through
			// the fade.
			Color32 col_red = Color32.Lerp ( new Color32 (255, 81, 81,255),new Color32 (81, 161, 255,255) ,t);
			for (int i = 0; i < mFrameBg.Count; i++) {
				
				mFrameBg [i].image.color = col_red;
			}
			yield return new WaitForSeconds (0.01f);
			t += 0.05f;
		}

		for (int i = 0; i < mFrameBg.Count; i++) {

			mFrameBg [i].image.color = new Color32 (81, 161, 255,255);
		}


	}

	/// <summary>
	/// Animal 0 tints forward from cell 0 and animal 1 tints backward from cell 8, following
	/// Flush's layout; for example, num1=2 tints cells 8 and 7.
	/// </summary>
	public void AnimalBg2Red(int animal){
		switch (animal) {
		case 0:
			for (int i = 0; i < animal_num0; i++) {
				mFrameBg [i].image.color = col_red;
			}
			break;
		case 1:
			for (int i = 0; i < animal_num1; i++) {
				mFrameBg [8-i].image.color = col_red;
			}
			break;
		}
	}

	public void AnimalBg2Zi(int animal){
		switch (animal) {
		case 0:
			for (int i = 0; i < animal_num0; i++) {
				mFrameBg [i].image.color = col_zi;
			}
			break;
		case 1:
			for (int i = 0; i < animal_num1; i++) {
				mFrameBg [8-i].image.color = col_zi;
			}
			break;
		}
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, but the list is emptied at once.
	/// </summary>
	public void CleanSpine(){

		while (0 < mSpine.Count) {
			Destroy (mSpine[0].gameObject);
			mSpine.RemoveAt (0);
		}

	}


	/// <summary>
	/// Switching off raycastTarget as well lets pointer events pass through the frame to the cells
	/// under it.
	/// </summary>
	public void CanClkFrame(bool can_click){
		mFrame.enabled = can_click;
		mFrame.image.raycastTarget = can_click;
	}

	/// <summary>
	/// Only the Button component is toggled; the cell images stay raycast targets.
	/// </summary>
	public void CanClkFrameBg(bool can_click){
		for (int i = 0; i < mFrameBg.Count; i++) {
			mFrameBg [i].enabled = can_click;
		}
	}

	public void OnClk0(){
		OnClk (0);
	}
	public void OnClk1(){
		OnClk (1);
	}
	public void OnClk2(){
		OnClk (2);
	}
	public void OnClk3(){
		OnClk (3);
	}
	public void OnClk4(){
		OnClk (4);
	}
	public void OnClk5(){
		OnClk (5);
	}
	public void OnClk6(){
		OnClk (6);
	}
	public void OnClk7(){
		OnClk (7);
	}
	public void OnClk8(){
		OnClk (8);
	}

	/// <summary>
	/// index is the cell number, 0-8, in row-by-row order.
	/// </summary>
	public void OnClk(int index){
		AnimalLogicCtl.instance.callbackGuanka2_OnClk (this,index);
	}

	/// <summary>
	/// 判断 游戏是否胜利
	/// </summary>
	public bool Guanka2Check(){
		
		// Checks the same three ranges as Flush. A cell matches when its head is active and its
		// sprite name equals the expected id as a string. Once win is false, each remaining loop
		// breaks on its first pass.
		bool win = true;

		string animal_id0_str = animal_id0.ToString();
		string animal_id1_str = animal_id1.ToString ();

		int i;
		for (i= 0; i < animal_num0; i++) {
			if (!mHead [i].gameObject.activeSelf) {
				win = false;
			} else {
				if (!mHead [i].sprite.name.Equals (animal_id0_str)) {
					win = false;
				}
					
			}
			if (!win) {
				break;
			}
		}
		for (; i < 9- animal_num1; i++) {
			if (mHead [i].gameObject.activeSelf) {
				win = false;
			}
			if (!win) {
				break;
			}
		}
		for (; i < 9; i++) {
			if (!mHead [i].gameObject.activeSelf) {
				win = false;
			} else {
				if (!mHead [i].sprite.name.Equals (animal_id1_str)) {
					win = false;
				}

			}
			if (!win) {
				break;
			}
		}
			
		return win;
	}





}
