/*
 * Runs the square-recognition scene as a singleton reachable through Get. Awake sets the instance
 * and sound manager, and Start builds the character skeleton and opens stage 1. StartGuanka
 * creates the new stage's object at once, waits 0.2 s, and then destroys the other stages, so the
 * old and new stages overlap briefly. The character is shown and kept on top for stages 1 and 2
 * and hidden for stage 3. PlayKbao plays one looping animation or a queued chain on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine;


public class KnowTheSquareCtl : MonoBehaviour
{
    public int guanka = 1;

    [HideInInspector]
    public SoundManager mSound;
    [HideInInspector]
    public KnowTheSquareGuanka1 mGuanka1;
    [HideInInspector]
    public KnowTheSquareGuanka2 mGuanka2;
    [HideInInspector]
    public KnowTheSquareGuanka3 mGuanka3;

    private SkeletonGraphic mKbao;
    /// <summary>
    /// Assigned in Awake, so Get returns null before that and returns the latest instance
    /// afterwards.
    /// </summary>
    private static KnowTheSquareCtl instance = null;   //实例对象
    //设计为单例    
    public static KnowTheSquareCtl Get()
    {   //静态方法来获取。   
        return instance;
    }

    #region system method

    void Awake()
    {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        // The asset bundle name is lower-cased before use.
        mSound.SetAbName("KnowTheSquare_sound".ToLower());
    }
    void Start()
    {
        mKbao = ResManager.GetPrefab("trapezoidfeature_prefab", "Kbaby", transform).GetComponent<SkeletonGraphic>();
        mKbao.transform.localScale = Vector3.one * 0.6f;
        mKbao.transform.localPosition = new Vector3(-464, -383,0);
        PlayKbao("Idle");
        StartCoroutine(TStart());
    }
    IEnumerator TStart()
    {
        // Stage 1 begins at once; the title resets 0.2 s later, and the background music starts 1
        // s after that at volume 0.2.
        StartGuanka(1);
        yield return new WaitForSeconds(0.2f);
        TopTitleCtl.instance.Reset();
        yield return new WaitForSeconds(1f);
        mSound.PlayBg("bgmusic_loop2", "bgmusic_loop2", 0.2f);
    }

    #endregion
    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        StartGuanka(1);
    }
    public void StartGuanka(int _guanka)
    {
        StartCoroutine(TKillGuanka(_guanka));
    }
    IEnumerator TKillGuanka(int _guanka)
    {
        guanka = _guanka;
        // Holds the previous stage 1 so that restarting stage 1 destroys that old object rather
        // than the new one assigned below.
        KnowTheSquareGuanka1 oldGuanka1 = mGuanka1;

        switch (guanka)
        {
            case 1:
                mGuanka1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<KnowTheSquareGuanka1>();
                // Moves the character to the last sibling so it draws above the newly created
                // stage.
                mKbao.transform.SetAsLastSibling();
                mKbao.gameObject.SetActive(true);
                break;
            case 2:
                mGuanka2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<KnowTheSquareGuanka2>();
                mKbao.transform.SetAsLastSibling();
                mKbao.gameObject.SetActive(true);
                break;
            case 3:
                mGuanka3 = UguiMaker.newGameObject("guanka3", transform).AddComponent<KnowTheSquareGuanka3>();
                mKbao.gameObject.SetActive(false);
                break;
        }
        // The new stage and the old ones exist together for this 0.2 s before the cleanup below.
        yield return new WaitForSeconds(0.2f);
        switch (guanka)
        {
            case 1:
                if (null != oldGuanka1)
                    Destroy(oldGuanka1.gameObject);
                if (null != mGuanka2)
                    Destroy(mGuanka2.gameObject);
                if (null != mGuanka3)
                    Destroy(mGuanka3.gameObject);
                break;
            case 2:
                if (null != mGuanka1)
                    Destroy(mGuanka1.gameObject);
                if (null != mGuanka3)
                    Destroy(mGuanka3.gameObject);
                // Puts the character on top again after the destroys, in case the new stage added
                // objects during the wait.
                mKbao.transform.SetAsLastSibling();
                mKbao.gameObject.SetActive(true);
                break;
            case 3:
                if (null != mGuanka1)
                    Destroy(mGuanka1.gameObject);
                if (null != mGuanka2)
                    Destroy(mGuanka2.gameObject);
                break;
        }
    }
    public void PlayKbao(params string[] action)
    {
        // A single name loops on track 1. With several names, the first plays once, each middle
        // one is queued to play once, and the last loops. For example, ("a", "b", "c") plays a,
        // then b, then loops c.
        if (action.Length == 1)
        {
            mKbao.AnimationState.SetAnimation(1, action[0], true);
        }
        else
        {
            for (int i = 0; i < action.Length; i++)
            {
                if (i == 0)
                {
                    mKbao.AnimationState.SetAnimation(1, action[i], false);
                }
                else if (i == action.Length - 1)
                {
                    mKbao.AnimationState.AddAnimation(1, action[i], true, 0);
                }
                else
                {
                    mKbao.AnimationState.AddAnimation(1, action[i], false, 0);
                }
            }
        }
    }
}
