/*
 * Runs a two-stage calendar activity. Awake publishes the singleton and adds a sound manager, and
 * Start then builds the background and calls Reset to create the first stage. BeginGuanka2 starts
 * looping music and replaces whatever stage exists with the second. Both paths destroy any
 * existing stage object before creating the new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class KnowCalendarCtrl_2_ControlGuanka : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts should read it only after this component has awoken.
    /// </summary>
    public static KnowCalendarCtrl_2_ControlGuanka instance = null;

    public SoundManager mSound;
    private KnowCalendarCtrl_2 mGuanka2;
    private KnowCalendarLvNew_2 mGuanka1;

    private void Awake()
    {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
    }
    void Start()
    {
        RawImage _bg = UguiMaker.newRawImage("bg", transform, "knowcalendar_texture", "calendarbg", false);
        _bg.rectTransform.sizeDelta = new Vector2(1734, 960);

        Reset();
    }
    public void Reset()
    {
        TopTitleCtl.instance.Reset();
        TopTitleCtl.instance.mSoundTipData.Clean();

        if (null != mGuanka2)
        {
            GameObject.Destroy(mGuanka2.gameObject);
        }
        if (null != mGuanka1)
        {
            GameObject.Destroy(mGuanka1.gameObject);
        }
        // Reset always returns to the first stage, even when the second is running.
        mGuanka1 = UguiMaker.newGameObject("mGuanka1", transform).AddComponent<KnowCalendarLvNew_2>();
    }
    public void BeginGuanka2()
    {
        mSound.PlayBg("bgmusic_loop0", "bgmusic_loop0", 0.2f);
        if (null != mGuanka2)
        {
            GameObject.Destroy(mGuanka2.gameObject);
        }
        if (null != mGuanka1)
        {
            GameObject.Destroy(mGuanka1.gameObject);
        }
        mGuanka2 = UguiMaker.newGameObject("mGuanka2", transform).AddComponent<KnowCalendarCtrl_2>();
    }
}
