/*
 * Drives one egg-throwing shooter: Init builds its image, a child space and a Spine skeleton, and
 * Shoot, when the shooter is idle, plays a throw animation and then drops a pooled egg image from
 * that space. The egg grows and falls under constant gravity, and near the basket's height its
 * horizontal distance to the basket decides whether it is caught. A caught type 0 goes into the
 * basket, a caught other type pauses basket dragging, and every egg not placed in the basket goes
 * to the controller's KillEgg. m_free stays cleared for the whole flight, so each shooter has one
 * egg at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;

/////////////////////////////////////////////////
//  Class: 分类扔鸡蛋      
/////////////////////////////////////////////////

public class CatchEggsGuanka2Biddy : MonoBehaviour {

    public RectTransform mRtran;
    public RectTransform mRtranSpace;
    public Image mCao;
    public SkeletonGraphic mSpine;

    /// <summary>
    /// False while a throw coroutine runs; every exit path of TShoot sets it back.
    /// </summary>
    public bool m_free = true;

	private void Start () {
	
	}
	
	private void Update () {

    }

    //=============================================
    public void Init() {
        mRtran = gameObject.GetComponent<RectTransform>();
        mCao = UguiMaker.newImage("mCao", transform, "catcheggs_sprite", "guanka2_cao");
        mRtranSpace = UguiMaker.newGameObject("mRtranSpace", transform).GetComponent<RectTransform>();
        mSpine = UguiMaker.InitGameObj(ResManager.GetPrefab("catcheggs_prefab", "biddy1", transform), transform, "chook", new Vector3(0, 0, 0), new Vector3(0.4f, 0.4f, 1)).GetComponent<SkeletonGraphic>();

    }

    public void Shoot(int type) {
        // A busy shooter ignores the request, so no sound plays and the shot is lost.
        if (!m_free) {
            return;
        }
        CatchEggsCtl.instance.mSound.PlayShortDefaultAb("色块落下的声音");
        StartCoroutine(TShoot(type));
    }

    IEnumerator TShoot(int type) {
        m_free = false;
        // The one-shot throw clip is queued to fall back to a looping Idle.
        if (type == 0) {
            mSpine.AnimationState.SetAnimation(0, "Idle_random1", false);
            mSpine.AnimationState.AddAnimation(0, "Idle", true, 0f);
        } else {
            mSpine.AnimationState.SetAnimation(0, "Idle_random2", false);
            mSpine.AnimationState.AddAnimation(0, "Idle", true, 0f);
        }
        yield return new WaitForSeconds(1f);

        Image egg = CatchEggsCtl.instance.mCtlGuanka2.GetFreeEgg();
        egg.gameObject.SetActive(true);
        egg.transform.SetParent(mRtranSpace);
        egg.transform.localPosition = new Vector3(0, 0, 0);
        egg.sprite = ResManager.GetSprite("catcheggs_sprite", type == 0 ? "guanka2_egg" : "guanka2_shi", LoadResourcesEnum.Ab);
        egg.SetNativeSize();
        // Starts at 0.2 and grows by 0.05 per step until it reaches 0.8, about 12 steps.
        egg.transform.localScale = new Vector3(0.2f, 0.2f, 1);

        // Position moves before speed changes, so after n steps the drop is 0.3·n(n-1)/2; reaching
        // y -382 takes about 51 steps.
        Vector3 speed = Vector3.zero;
        while (true) {

            if (0.8f > egg.transform.localScale.x) {
                egg.transform.localScale += new Vector3(0.05f, 0.05f, 1);
            }

            //============================
            egg.transform.localPosition += speed;
            speed += new Vector3(0, -0.3f, 0);
            yield return new WaitForSeconds(0.01f);
            // Below -462 the egg has passed the basket and is broken.
            if (egg.transform.localPosition.y < -462) {

                break;
            }
            //! 判断落到篮子上 
            if (-382 > egg.transform.localPosition.y) {
                // Caught when the basket's x is within 100 of the shooter's x plus the egg's x,
                // e.g. a shooter at -200 and the basket at -150 give 50.
                if (100 > Mathf.Abs(CatchEggsCtl.instance.mCtlGuanka2.mLanzi.mRtran.anchoredPosition.x - (transform.localPosition.x + egg.transform.localPosition.x))) {
                    if (type == 0) {
                        CatchEggsCtl.instance.mCtlGuanka2.mLanzi.PushIn(egg);
                        m_free = true;
                        // Returns without KillEgg because the basket now holds the egg.
                        yield break;
                    } else {    //! 扔出推送            
                        // The other type, when caught, pauses dragging and still breaks below.
                        CatchEggsCtl.instance.mCtlGuanka2.PushUpdate();
                        break;
                    }
                }
            }

        }

        CatchEggsCtl.instance.mCtlGuanka2.KillEgg(type, egg);
        m_free = true;
    }


}
