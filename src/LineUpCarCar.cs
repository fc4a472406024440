/*
 * Builds and runs one car in the line-up scene: a shadow, a body with a logo, two wheels, a
 * bobbing arrow and five seat BoxColliders. Seated animals are children of those colliders. Init
 * lays out the parts for car 0 or 1 and mirrors them by the x factor scale_falge. It then caches
 * the resting positions that Shake offsets from, so Init must run before Shake. PushInCar seats an
 * animal and ejects any animal already there. FullCar reports when every seat is taken. Run slides
 * the car with spinning wheels and stops the sound that PlaySoundCar started, so PlaySoundCar has
 * to run first.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LineUpCarCar : MonoBehaviour
{
    public RectTransform mRtran;
    public RectTransform mJiantouParent;
    Image mCar;
    Image mlun0;
    Image mlun1;
    Image mJiantou;
    Image mShadow;
    Image mQuavofenLogo;

    int mdata_id;

    AudioSource mAudioCar;

    /// <summary>
    /// Resting positions captured at the end of Init; TShake moves parts relative to these and
    /// restores them.
    /// </summary>
    Vector3 mPosCar = Vector3.zero;
    Vector3 mPosShadow = Vector3.zero;
    Vector3[] mPosBox = new Vector3[5];

    /// <summary>
    /// Seat i holds at most one animal, as its first child; FullCar and PushInCar both rely on
    /// childCount.
    /// </summary>
    public BoxCollider[] mBoxs = new BoxCollider[5];
    
    // Use this for initialization  
    public void Init(int car_id,int scale_falge)
    {
        mdata_id = car_id;
        // Parts are created only once; later Init calls just re-sprite and reposition them.
        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();
            // This sprite is temporary; the shadow sprite is replaced a few lines below.
            mShadow = UguiMaker.newImage("mShadow", transform, "lineupcar_sprite", "car" + car_id , true);
            mCar = UguiMaker.newImage("mCar", transform, "lineupcar_sprite", "car" + car_id);
            mQuavofenLogo = UguiMaker.newImage("mQuavofenLogo", mCar.transform, "lineupcar_sprite", "quavofen_logo");
            mlun0 = UguiMaker.newImage("mlun0", transform, "lineupcar_sprite", "lun");
            mlun1 = UguiMaker.newImage("mlun1", transform, "lineupcar_sprite", "lun");
            mJiantouParent = UguiMaker.newGameObject("mJiantouParent", transform).GetComponent<RectTransform>();
            mJiantou = UguiMaker.newImage("mJiantou", mJiantouParent, "lineupcar_sprite", "jiantou", true);

            for (int i = 0; i < 5; i++)
            {
                mBoxs[i] = UguiMaker.newGameObject(i.ToString(), transform).AddComponent<BoxCollider>();
                // Each box is inserted at index 1, right after mShadow and before mCar. Seated
                // animals therefore draw above the shadow but behind the body and wheels, and the
                // boxes end up in reverse sibling order.
                mBoxs[i].transform.SetSiblingIndex(1); 
            }
        }

        mShadow.sprite = ResManager.GetSprite("lineupcar_sprite", "car_shadow" + car_id);
        // Any id other than 0 takes the car-1 layout here, but the switch below lays out wheels
        // and seats only for 0 and 1.
        if (car_id == 0)
        {
            mShadow.rectTransform.sizeDelta = new Vector2(1164, 238);
            mQuavofenLogo.rectTransform.anchoredPosition = new Vector2(-107.99f, -55f);
            if (scale_falge == 1)
            {
                mShadow.rectTransform.anchoredPosition = new Vector2(-82.91f, -93.59f);
            }
            else
            {
                mShadow.rectTransform.anchoredPosition = new Vector2(81.4f, -97.2f);
            }
        }
        else
        {
            mShadow.rectTransform.sizeDelta = new Vector2(1080, 238);
            mQuavofenLogo.rectTransform.anchoredPosition = new Vector2(-89.3f, -39.8f);
            if (scale_falge == 1)
            {
                mShadow.rectTransform.anchoredPosition = new Vector2(-46.11f, -60.1f);
            }
            else
            {
                mShadow.rectTransform.anchoredPosition = new Vector2(46.2f, -60.1f);
            }
        }
        // The x scale equals scale_falge, so a negative value mirrors the shadow, body and logo
        // horizontally.
        mShadow.transform.localScale = new Vector3(scale_falge, 1, 1);

        mCar.sprite = ResManager.GetSprite("lineupcar_sprite", "car" + car_id);
        mCar.SetNativeSize();
        mCar.transform.localScale = new Vector3(scale_falge, 1, 1);
        mQuavofenLogo.transform.localScale = new Vector3(scale_falge, 1, 1);

        switch (car_id)
        {
            case 0:
                mlun0.rectTransform.localScale = Vector3.one;
                mlun1.rectTransform.localScale = Vector3.one;
                // Wheel x positions are multiplied by scale_falge so they mirror along with the
                // body.
                mlun0.rectTransform.anchoredPosition = new Vector3(394 * scale_falge, -165.9f);
                mlun1.rectTransform.anchoredPosition = new Vector3(-381.4f * scale_falge, -165.9f);
                Vector3[] poss0 = new Vector3[5]
                {
                    new Vector3(137,40,0),
                    new Vector3(-4,40,0),
                    new Vector3(-144,40,0),
                    new Vector3(-284,40,0),
                    new Vector3(-424,40,0)
                };
                for (int i = 0; i < 5; i++)
                {
                    mBoxs[i].size = new Vector3(120, 150, 1);
                    // Seat 0 sits at x=137 and seat 4 at x=-424; with scale_falge -1 these become
                    // -137 and 424.
                    mBoxs[i].transform.localPosition = new Vector3(poss0[i].x * scale_falge, poss0[i].y, 1);
                }
                break;
            case 1:
                mlun0.rectTransform.localScale = new Vector3(0.85f, 0.85f, 1);
                mlun1.rectTransform.localScale = new Vector3(0.85f, 0.85f, 1);
                mlun0.rectTransform.anchoredPosition = new Vector3(-286.4f * scale_falge, -137.17f);
                mlun1.rectTransform.anchoredPosition = new Vector3(414.1f * scale_falge, -137.17f);
                Vector3[] poss1 = new Vector3[5]
                {
                    new Vector3(155.6f,62.8f,0),
                    new Vector3(17.4f,62.8f,0),
                    new Vector3(-122.2f,62.8f,0),
                    new Vector3(-265.6f,62.8f,0),
                    new Vector3(-412.1f,62.8f,0)
                };
                for (int i = 0; i < 5; i++)
                {
                    mBoxs[i].size = new Vector3(120, 150, 1);
                    mBoxs[i].transform.localPosition = new Vector3(poss1[i].x * scale_falge, poss1[i].y, 1);
                }
                break;
        }
        HideJiantou();

        // Cached after layout so that TShake returns the parts exactly here.
        mPosShadow = mShadow.rectTransform.anchoredPosition3D;
        mPosCar = mCar.rectTransform.anchoredPosition3D;
        mPosBox[0] = mBoxs[0].transform.localPosition;
        mPosBox[1] = mBoxs[1].transform.localPosition;
        mPosBox[2] = mBoxs[2].transform.localPosition;
        mPosBox[3] = mBoxs[3].transform.localPosition;
        mPosBox[4] = mBoxs[4].transform.localPosition;
    }
    public void HideJiantou()
    {
        // Stopping by name works because TPlayJiantou is only started by its string name.
        StopCoroutine("TPlayJiantou");
        if (mJiantou.gameObject.activeSelf)
        {
            mJiantou.gameObject.SetActive(false);
        }
    }
    public void ShowJiantou(int index)
    {
        // The bob restarts only when the arrow was hidden, so moving it between seats keeps the
        // animation smooth.
        if (!mJiantou.gameObject.activeSelf)
        {
            mJiantou.gameObject.SetActive(true);
            StopCoroutine("TPlayJiantou");
            StartCoroutine("TPlayJiantou");
        }
        // Places the arrow 100 units above seat index, which must be 0 to 4.
        mJiantouParent.anchoredPosition3D = mBoxs[index].transform.localPosition + new Vector3(0, 100, 0);
    }
    public void PushInCar(LineUpCarAnimal animal, int sit_index)
    {
        if (0 < mBoxs[sit_index].transform.childCount)
        {
            LineUpCarAnimal luca = mBoxs[sit_index].transform.GetChild(0).GetComponent<LineUpCarAnimal>();
            // PopOutCar reparents the old animal before yielding, so it has already left the seat
            // when the new one is added below.
            luca.PopOutCar();
            LineUpCarCtl.instance.mSound.PlayShort("move_reset");
        }
        // SetParent keeps the world position, so an id outside 0 to 4 stays where it was dropped.
        animal.transform.SetParent(mBoxs[sit_index].transform);
        switch (animal.mdata_id)
        {
            case 0://chook
                // Per-animal vertical offsets sit each model on the seat; the duck alone also
                // shifts 7.7 to the right.
                animal.transform.localPosition = new Vector3(0, -119.5f, 0);
                break;
            case 1://goose
                animal.transform.localPosition = new Vector3(0, -136.12f, 0);
                break;
            case 2://pigeon
                animal.transform.localPosition = new Vector3(0, -101.2f, 0);
                break;
            case 3://duck
                animal.transform.localPosition = new Vector3(7.7f, -131.6f, 0);
				break;
			case 4://swallow
				animal.transform.localPosition = new Vector3(0, -93.1f, 0);
				break;
        }

    }
    public bool FullCar()
    {
		// Returns false at the first empty seat; true only when all five seats have a child.
		for (int i = 0; i < 5; i++) 
		{
			if (mBoxs [i].transform.childCount == 0) 
			{
				return false;
			}
		}
		return true;
    }
    public void PlaySoundCar(bool is_in)
    {
        if (null == mAudioCar)
        {
			// Created lazily and reused on later calls.
			mAudioCar = gameObject.AddComponent<AudioSource> ();
			mAudioCar.clip = ResManager.GetClip("lineupcar_sound", "巴士启动");
			mAudioCar.loop = false;
        }
        if (is_in)
        {
            // Arriving skips the first 3 seconds of the clip; leaving plays it from the start.
            mAudioCar.time = 3;
        }
        else
        {
            mAudioCar.time =0;
        }
        mAudioCar.Play();
    }
    public void Run(Vector3 pos0, Vector3 pos1)
    {
        StartCoroutine(TRun(pos0,pos1));
    }
    IEnumerator TRun(Vector3 pos0,Vector3 pos1)
    {
        Vector3 lun_speed = Vector3.zero;
        // Moving right spins the wheels by -5 degrees on z each step, which is clockwise on
        // screen; moving left spins them the other way.
        if (pos1.x > pos0.x)
        {
            lun_speed = new Vector3(0, 0, -5);
        }
        else
        {
            lun_speed = new Vector3(0, 0, 5);
        }
        // There are 125 steps, and sin(πi/2) eases out; for example i=0.5 puts the car 0.707 of
        // the way. The last step lands at about 0.99992 of the distance. Each wait resumes on a
        // frame, so the duration depends on the frame rate.
        for (float i = 0; i < 1; i+=0.008f)
        {
            mRtran.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * i / 2));
            mlun0.transform.localEulerAngles += lun_speed;
            mlun1.transform.localEulerAngles += lun_speed;
            yield return new WaitForSeconds(0.01f);
        }
        // Needs mAudioCar from PlaySoundCar; if it is null, this throws.
        mAudioCar.Stop();
    }
    public void Shake()
    {
        // Restarting means a new shake replaces a running one rather than stacking on it.
        StopCoroutine("TShake");
        StartCoroutine("TShake");
    }
    IEnumerator TShake()
    {
        for (float i = 0; i < 1; i+=0.1f)
        {
            // There are 10 steps, dipping by up to 5 units near i=0.5; the offset is subtracted,
            // so the parts move down and back.
            Vector3 temp = new Vector3(0, Mathf.Sin(Mathf.PI * i) * 5, 0);
            mShadow.rectTransform.anchoredPosition = mPosShadow - temp;
            mCar.rectTransform.anchoredPosition = mPosCar - temp;
            mBoxs[0].transform.localPosition = mPosBox[0] - temp;
            mBoxs[1].transform.localPosition = mPosBox[1] - temp;
            mBoxs[2].transform.localPosition = mPosBox[2] - temp;
            mBoxs[3].transform.localPosition = mPosBox[3] - temp;
            mBoxs[4].transform.localPosition = mPosBox[4] - temp;
            yield return new WaitForSeconds(0.01f);
        }
        // Snaps to the cached positions, because the last step leaves a small offset.
        mShadow.rectTransform.anchoredPosition = mPosShadow;
        mCar.rectTransform.anchoredPosition = mPosCar;
        mBoxs[0].transform.localPosition = mPosBox[0];
        mBoxs[1].transform.localPosition = mPosBox[1];
        mBoxs[2].transform.localPosition = mPosBox[2];
        mBoxs[3].transform.localPosition = mPosBox[3];
        mBoxs[4].transform.localPosition = mPosBox[4];

    }
    IEnumerator TPlayJiantou()
    {
        float p = 0;
        while (true)
        {
            // y swings between 0 and 100. p grows 0.2 per step, so one cycle takes about 31 steps.
            // The loop never ends and only stops through StopCoroutine.
            mJiantou.rectTransform.anchoredPosition = new Vector2(0, Mathf.Sin(p) * 50+50);
            yield return new WaitForSeconds(0.01f);
            p += 0.2f;
        }
    }

    /// <summary>
    /// Sends an animal back to its mResetPos in a straight line over 13 steps, with no arc or
    /// scaling, and its collider off during the move.
    /// </summary>
    IEnumerator TPopAnimal(LineUpCarAnimal animal)
    {
        animal.SetBoxEnable(false);
        animal.transform.SetParent(LineUpCarCtl.instance.mScene);
        animal.transform.SetAsLastSibling();
        Vector3 pos0 = animal.mRtran.anchoredPosition3D;
        Vector3 pos1 = animal.mResetPos;
        for (float i = 0; i < 1; i+=0.08f)
        {
            animal.mRtran.anchoredPosition3D = Vector3.Lerp(pos0, pos1, i);
            yield return new WaitForSeconds(0.01f);
        }
        animal.SetBoxEnable(true);
    }
}
