/*
 * Sets up one animal figure. setData stores its prefab name, side and id, finds the Spine graphic
 * under "spine", and adds click colliders to the body and to a hat image. It also adds a shadow
 * drawn behind everything else and paints the hat when asked. MoveTo walks the figure between two
 * local positions and records the end point, which setDefPos later returns it to under the role
 * container. Animation names come from SetSpineName. Play does nothing until that has filled the
 * names, and one-shot animations fall back to idle when they complete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Spine;
using Spine.Unity;

/// <summary>
/// 左中右小游戏里的动物：头上有一顶可以涂色的帽子（子物体 hat），
/// 第一关给帽子涂色（左、中、右三边各一种颜色），第二关把动物拖进对应的车
/// </summary>
public class LearnLMRSpine : MonoBehaviour {

	public static LearnLMRSpine gSelect{ set; get; }

	public SkeletonGraphic mSpine{ set; get; }
	public string prefab = string.Empty;
	/// <summary>
	/// Only slots 0, 3, 4 and 5 are filled by SetSpineName; the others stay null, and Play skips
	/// them.
	/// </summary>
	private string[] spine_name = new string[10];
	public int mID{ set; get; }
	/// <summary>
	/// 帽子的颜色，0 表示还没有涂
	/// </summary>
	public int mColor{ set; get; }
	/// <summary>
	/// 所在的一边："left"、"middle"、"right"
	/// </summary>
	public string mDic{ set; get; }
	public Image hat{ set; get; }
	private Image shadow{ set; get; }
	private Vector3 mDefPos{ set; get; }

	/// <summary>
	/// isSet 为 true 时帽子直接涂上 color（第二关），否则帽子是空白的等小朋友来涂
	/// </summary>
	public void setData(string _prefab, string _dic, int id, bool isSet, int color){
		prefab = _prefab;
		mDic = _dic;
		mID = id;
		mSpine = transform.Find ("spine").gameObject.GetComponent<SkeletonGraphic> ();
		// 点中动物：名字以 spine 开头的物体上的碰撞框
		BoxCollider2D box = gameObject.AddComponent<BoxCollider2D> ();
		// An offset of 60 with a height of 120 makes the box span from the pivot up to 120 units
		// above it, covering the body standing on its feet.
		box.offset = new Vector2 (0, 60);
		box.size = new Vector2 (100, 120);
		shadow = UguiMaker.newImage ("shadow", transform, "learnleftmiddleright_sprite", "shadow", true, LoadResourcesEnum.Ab);
		shadow.rectTransform.sizeDelta = new Vector2 (100, 40);
		// Moving the shadow to the first sibling draws it beneath the Spine figure and the hat.
		shadow.transform.SetAsFirstSibling ();
		hat = UguiMaker.newImage ("hat", transform, "learnleftmiddleright_sprite", "hat_0", true, LoadResourcesEnum.Ab);
		hat.transform.localPosition = new Vector3 (0, 140, 0);
		BoxCollider2D hatBox = hat.gameObject.AddComponent<BoxCollider2D> ();
		hatBox.size = new Vector2 (80, 60);
		// The colour is reset to 0, meaning unpainted, before the optional painting below.
		mColor = 0;
		if (isSet) {
			setColorToHat (color);
		}
		PlayIdle ();
	}

	public void setColorToHat(int color){
		mColor = color;
		// The sprite name follows the colour number, so hat_0 is the unpainted hat that setData
		// starts with.
		hat.sprite = ResManager.GetSprite ("learnleftmiddleright_sprite", "hat_" + color, LoadResourcesEnum.Ab);
	}

	public void closeShadow(){
		if (null != shadow) {
			shadow.enabled = false;
		}
	}

	/// <summary>
	/// 拖到车外时回到下车时站的位置
	/// </summary>
	public void setDefPos(){
		// Reparenting under the role container makes mDefPos, which was stored as a local position
		// there, land in the right place.
		transform.parent = LearnLeftMiddleRightCtr.mTransform.roleContain.transform;
		transform.localPosition = mDefPos;
		if (null != shadow) {
			shadow.enabled = true;
		}
		PlayIdle ();
	}

	public void MoveTo(Vector3 from, Vector3 to){
		// mDefPos is set before the walk starts, so a setDefPos call during the walk sends the
		// figure to the destination.
		mDefPos = to;
		StartCoroutine (TMoveTo (from, to));
	}
	IEnumerator TMoveTo(Vector3 from, Vector3 to){
		PlayWalk ();
		// A step of 0.05 gives about 20 frames, each waiting 0.01 s. The last line snaps to the
		// exact target because the loop stops short of 1.
		for (float i = 0; i < 1f; i += 0.05f) {
			transform.localPosition = Vector3.Lerp (from, to, i);
			yield return new WaitForSeconds (0.01f);
		}
		transform.localPosition = to;
		PlayIdle ();
	}

	/// <summary>
	/// 必须在播放动画之前调用，动画名和 LearnFLSpine 一样分有脸和没脸两套
	/// </summary>
	public void SetSpineName(){
		switch(prefab){
		case "bee":
		case "bird":
		case "cat":
		case "dog":
		case "duck":
		case "fox":
		case "horse":
			spine_name [0] = "Idle";
			spine_name [3] = "Succeed";
			spine_name [4] = "Defeated";
			spine_name [5] = "Walk";
			break;
		default:
			spine_name [0] = "face_idle";
			spine_name [3] = "face_sayyes";
			spine_name [4] = "face_sayno";
			spine_name [5] = "face_walk";
			break;
		}
	}
	void Play(int index, bool loop){
		if (null == mSpine || null == mSpine.AnimationState || null == spine_name [index]) {
			return;
		}
		// Tracks are cleared first, so the new animation on track 1 replaces whatever was playing.
		mSpine.AnimationState.ClearTracks ();
		TrackEntry trackEntry = mSpine.AnimationState.SetAnimation (1, spine_name [index], loop);
		if (!loop) {
			// Success and failure animations return to idle through this Complete handler when
			// they finish.
			trackEntry.Complete += callbackIdle;
		}
	}
	private void callbackIdle(Spine.AnimationState state, int trackIndex, int loopCount){
		PlayIdle ();
	}
	public void PlayIdle(){
		Play (0, true);
	}
	public void PlayWalk(){
		Play (5, true);
	}
	public void PlaySuc(){
		Play (3, false);
	}
	public void PlayErr(){
		Play (4, false);
	}
}
