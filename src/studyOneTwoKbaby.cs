/*
 * Plays a Spine character that sits over a soft shadow and bounces in place, playing a footstep
 * sound each time it lands. Awake builds all parts: the shadow image, the Spine prefab at 0.4
 * scale, and a quiet, non-looping audio source. Show is the entry point: it restarts the scale-in
 * animation, the idle loop and the endless bounce.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StudyOneTwoKbaby : MonoBehaviour
{
    public RectTransform mRtran;
    public AnimationThread mAnimThread;
    public SkeletonGraphic mSpine;
    public Image mShadow;
    private AudioSource mFoot;

    private void Awake()
    {
        mRtran = gameObject.GetComponent<RectTransform>();
        mAnimThread = gameObject.AddComponent<AnimationThread>();
        mAnimThread.SetRtran(mRtran);

        mShadow = UguiMaker.newImage("mShadow", transform, "studyonetwo_sprite", "shadow", false, LoadResourcesEnum.Ab);
        mShadow.color = new Color(1, 1, 1, 0.3f);
        mShadow.rectTransform.anchoredPosition = new Vector2(3.3f, 3.03f);
        mShadow.rectTransform.sizeDelta = new Vector2(106.2f, 42.9f);

        mSpine = UguiMaker.InitGameObj(ResManager.GetPrefab("studyonetwo_prefab", "kbaby"), transform, "kbaby", new Vector3(0, 0), new Vector3(0.4f, 0.4f)).GetComponent<SkeletonGraphic>();

        mFoot = gameObject.AddComponent<AudioSource>();
        mFoot.clip = ResManager.GetClip("studyonetwo_sound", "脚步声");
        mFoot.loop = false;
        mFoot.volume = 0.1f;
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void PlayGo()
    {
        mSpine.AnimationState.ClearTracks();
        // ClearTracks first, so this looping animation on track 2 replaces anything left on other
        // tracks.
        mSpine.AnimationState.SetAnimation(2, "Go", true);
    }

    public void PlayIdle()
    {
        mSpine.AnimationState.ClearTracks();
        mSpine.AnimationState.SetAnimation(1, "Idle", true);
    }

    public void Show()
    {
        // Stops any running bounce, so a second Show does not leave two loops moving the same
        // transforms.
        StopAllCoroutines();
        mAnimThread.PlayThread("TScaleBig");
        PlayIdle();
        PlayJump();
    }

    public void PlayJump()
    {
        // Stopping by name before starting keeps only one bounce loop running.
        StopCoroutine("TPLayJump");
        StartCoroutine("TPLayJump");
    }

    private System.Collections.IEnumerator TPLayJump()
    {
        float p = 0;
        float p0 = 0;
        while (true)
        {
            // The absolute sine repeats every pi, which is about 31 steps of 0.1, giving a lift of
            // up to 15 units. At the peak the shadow shrinks to 0.9 scale. Near the ground, for
            // example at p = 3.1 where p0 is about 0.04, the footstep plays unless it is already
            // playing.
            p0 = Mathf.Abs(Mathf.Sin(p));
            mSpine.rectTransform.anchoredPosition = new Vector2(0, p0 * 15);
            mShadow.transform.localScale = new Vector3(1 - p0 * 0.1f, 1 - p0 * 0.1f, 1);
            p += 0.1f;
            if (p0 < 0.1f && !mFoot.isPlaying)
            {
                mFoot.Play();
            }
            yield return new WaitForSeconds(0.01f);
        }
    }
}
