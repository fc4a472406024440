/*
 * Builds a car from sprite images on the first SetData, then drives it 900 units right while
 * spinning its wheels and playing an engine clip at each step. SitInCar hops an animal up and
 * reparents it into the seat container, and CarGoOut drives the car 1423 units further. Each drive
 * ends by calling whichever level the scene controller holds.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class NNCar : MonoBehaviour {
	public RectTransform mRtran { get; set; }
	public int data_id { get; set; }
	Vector3 eular = Vector3.zero;

	UnityEngine.UI.Image mShadow { get; set; }
	UnityEngine.UI.Image mBg0 { get; set; }
	UnityEngine.UI.Image mBg1 { get; set; }

	UnityEngine.UI.Image mLunzi0 { get; set; }
	UnityEngine.UI.Image mLunzi1 { get; set; }

	RectTransform mSitRtran { get; set; }
	/// <summary>
	/// Static, so every car shares one player. It sits on whichever car first calls FlushLunzi, and
	/// any car's OnDestroy clears it so the next call adds a new one.
	/// </summary>
	static AudioSource mComAudio { get; set; }

	private void OnEnable() {
		eular = new Vector3(0, 0, -10);
	}

	private void OnDestroy() {
		mComAudio = null;
	}

	/// <summary>
	/// Only the first call builds the parts and starts the drive-in, since mRtran is null only
	/// then; later calls change data_id but keep the sprites. With car_id 2 the parts load car2_0,
	/// car2_1 and car2_2.
	/// </summary>
	public void SetData(int car_id = 0) {
		data_id = car_id;
		if (null == mRtran) {
			mRtran = gameObject.GetComponent<RectTransform>();
			mShadow = UguiMaker.newImage("mShadow", transform, "neighbornumber_sprite", "car_shadow", false, LoadResourcesEnum.Ab);
			mBg0 = UguiMaker.newImage("mBg0", transform, "neighbornumber_sprite", "car" + car_id + "_0", false, LoadResourcesEnum.Ab);
			mSitRtran = UguiMaker.newGameObject("mSitRtran", transform).GetComponent<RectTransform>();
			mBg1 = UguiMaker.newImage("mBg1", transform, "neighbornumber_sprite", "car" + car_id + "_1", false, LoadResourcesEnum.Ab);
			mLunzi0 = UguiMaker.newImage("mLunzi0", transform, "neighbornumber_sprite", "car" + car_id + "_2", false, LoadResourcesEnum.Ab);
			mLunzi1 = UguiMaker.newImage("mLunzi1", transform, "neighbornumber_sprite", "car" + car_id + "_2", false, LoadResourcesEnum.Ab);

			// Sibling order becomes shadow, mBg0, seat, both wheels, mBg1, so seated animals draw
			// behind the wheels and mBg1.
			mBg1.transform.SetAsLastSibling();

			mShadow.rectTransform.pivot = new Vector2(0.5f, 0);
			mBg0.rectTransform.pivot = new Vector2(0.5f, 0);
			mBg1.rectTransform.pivot = new Vector2(0.5f, 0);

			mBg0.rectTransform.anchoredPosition = new Vector2(0, 57);
			mBg1.rectTransform.anchoredPosition = Vector2.zero;
			mShadow.rectTransform.anchoredPosition = new Vector2(-21.9f, -23.47f);
			mShadow.color = new Color32(255, 255, 255, 132);

			mLunzi0.rectTransform.anchoredPosition = new Vector2(153, 0);
			mLunzi1.rectTransform.anchoredPosition = new Vector2(-153, 0);
			CarGoIn();
		}
	}

	public void FlushLunzi() {
		mLunzi0.transform.localEulerAngles += eular;
		mLunzi1.transform.localEulerAngles += eular;
		if (null == mComAudio) {
			mComAudio = gameObject.AddComponent<AudioSource>();
			mComAudio.clip = ResManager.GetClip("neighbornumber_sound", "car_run");
		}
		// Plays only when idle, so calling this at every step does not restart the clip.
		if (!mComAudio.isPlaying) {
			mComAudio.Play();
		}
	}

	//给动物分配座位
	public void SitInCar(NNAnimal _nna, Vector3 _pos) {
		Transform missTr = _nna.transform;
		missTr.Find("shadow").gameObject.SetActive(false);
		// Seat-local _pos goes to world space and then into the animal parent's space, so the hop
		// can be lerped on localPosition.
		Vector3 _targetPos = mSitRtran.TransformPoint(_pos);
		_targetPos = missTr.parent.InverseTransformPoint(_targetPos);
		StartCoroutine(SitToCar(missTr, _targetPos));
	}

	private IEnumerator SitToCar(Transform _aniTr, Vector3 _pos) {
		//延时0.5秒动物跳入车辆
		yield return new WaitForSeconds(0.5f);
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		Vector3 init = _aniTr.localPosition;
		Vector3 target = _pos;
		target.y = _pos.y + 120;
		float p = 0;
		// Sine ease-out over about 13 steps of 0.01 s; the last step stops just short of the
		// target, hence the snap after the loop.
		for (float i = 0; i <= 1.0f; i += 0.08f) {
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			_aniTr.localPosition = Vector3.Lerp(init, target, p);
			yield return wf;
		}
		_aniTr.localPosition = target;
		//变身到车座
		_aniTr.SetParent(mSitRtran);
		_aniTr.localScale *= 0.8f;
		init = _aniTr.localPosition;
		target = _aniTr.GetComponent<NNAnimal>().target;
		for (float i = 0; i <= 1.0f; i += 0.08f) {
			p = Mathf.Sin(Mathf.PI * 0.5f * i);
			_aniTr.localPosition = Vector3.Lerp(init, target, p);
			yield return wf;
		}
		_aniTr.localPosition = target;
	}

	public void CarGoIn() {
		StartCoroutine(TCarGoIn());
	}

	private IEnumerator TCarGoIn() {
		Vector3 pos0 = mRtran.anchoredPosition3D;
		Vector3 pos1 = pos0 + new Vector3(900, 0, 0);
		for (float i = 0; i < 1.0f; i += 0.01f) {
			// Ease-in: the factor is 0 at i = 0, about 0.29 at i = 0.5 and nears 1 at the end;
			// there is no final snap.
			mRtran.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * (i - 1)) + 1);
			FlushLunzi();
			yield return new WaitForSeconds(0.01f);
		}
		// Once level 1 is destroyed, Unity's null check makes NN1 read as null, so level 2 gets
		// the callback.
		if (null != NeighborNumberCtrl.gInstanse.NN1) {
			NeighborNumberCtrl.gInstanse.NN1.CarInFinish();
		} else {
			NeighborNumberCtrl.gInstanse.NN2.CarInFinish();
		}
	}

	public void CarGoOut() {
		StartCoroutine(TCarGoOut());
	}

	private IEnumerator TCarGoOut() {
		Vector3 pos0 = mRtran.anchoredPosition3D;
		Vector3 pos1 = pos0 + new Vector3(1423, 0);
		for (float i = 0; i <= 1.0f; i += 0.02f) {
			mRtran.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * (i - 1)) + 1);
			FlushLunzi();
			yield return new WaitForSeconds(0.01f);
		}
		if (null != NeighborNumberCtrl.gInstanse.NN1) {
			NeighborNumberCtrl.gInstanse.NN1.CarOut();
		} else {
			NeighborNumberCtrl.gInstanse.NN2.CarOut();
		}
	}
}
