/*
 * Description : 游戏的控制类
 */
using UnityEngine;
using UnityEngine.UI;

public class Within20_Control : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last object to wake is the one other code reaches through this static.
    /// </summary>
    public static Within20_Control instance = null;

    //声音相关
    public SoundManager mSound;
    //第一关
    public Within20_SeaAdventrueCtl mGuanka1;

    public Within20AdditionCtr_2 mGuanka2;

    void Awake()
    {
        instance = this;
        // Each Awake adds a new SoundManager component to this same object.
        mSound = gameObject.AddComponent<SoundManager>();
    }
    void Start()
    {
        Reset();
    }
    /// <summary>
    /// Clears both levels, then rebuilds level 1; Start calls this once. Destroy takes effect only
    /// at frame end, so the old level briefly coexists with the new one.
    /// </summary>
    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        if (null != mGuanka1)
        {
            Destroy(mGuanka1.gameObject);
        }
        if (null != mGuanka2)
        {
            Destroy(mGuanka2.gameObject);
        }

        mGuanka1 = UguiMaker.newGameObject("mGuanka1", this.transform).AddComponent<Within20_SeaAdventrueCtl>();
    }

    /// <summary>
    /// Same teardown as Reset, then builds level 2 under this transform; unlike Reset, it does not
    /// reset the title bar.
    /// </summary>
    public void BeginGuanka2()
    {
        if (null != mGuanka1)
        {
            Destroy(mGuanka1.gameObject);
        }
        if (null != mGuanka2)
        {
            Destroy(mGuanka2.gameObject);
        }
        mGuanka2 = UguiMaker.newGameObject("mGuanka2", this.transform).AddComponent<Within20AdditionCtr_2>();
    }
}
