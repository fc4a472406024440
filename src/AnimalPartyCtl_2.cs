/*
 * Controls the left-or-right hand round. Awake publishes the instance and a sound manager on the
 * animalparty_sound bundle. Start registers the scene and builds the first round, and Reset swaps
 * in a fresh AnimalPartyGuanka3_2 and routes the title bar's tip to its PlayTip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 动物聚会（左手右手）：猜一猜图上是左手还是右手，关卡是 AnimalPartyGuanka3_2。
/// </summary>
public class AnimalPartyCtl_2 : BaseScene
{
    public static AnimalPartyCtl_2 instance;
    public SoundManager mSound { get; set; }
    private AnimalPartyGuanka3_2 mGuanka3_2;

    void Awake()
    {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.SetAbName("animalparty_sound");
    }

    void Start()
    {
        mSceneType = SceneEnum.AnimalParty2;
        // mSceneType is set first because CallLoadFinishEvent registers this object with SceneMgr
        // as the current scene.
        CallLoadFinishEvent();
        Reset();
        mSound.PlayBgAsync("bgmusic_loop2", "bgmusic_loop2", 0.3f);
    }

    /// <summary>
    /// 重新开始：删掉旧的关卡，重新出题
    /// </summary>
    public void Reset()
    {
        if (null != mGuanka3_2)
            Destroy(mGuanka3_2.gameObject);
        TopTitleCtl.instance.Reset();
        mGuanka3_2 = UguiMaker.newGameObject("mGuanka3_2", transform).AddComponent<AnimalPartyGuanka3_2>();
        mGuanka3_2.Init();
        TopTitleCtl.instance.mSoundTipData.SetData(mGuanka3_2.PlayTip);
    }
}
