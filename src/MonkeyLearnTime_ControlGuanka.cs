/*
 * Switches between two game stages under one parent: Reset creates a new Guanka1LearnTimeCtr and
 * removes any MonkeyLearnTimeCtr, while BeginGuanka2 removes the first-stage controller and
 * creates a MonkeyLearnTimeCtr.
 */
using UnityEngine;



public class MonkeyLearnTime_ControlGuanka : MonoBehaviour
{
    public static MonkeyLearnTime_ControlGuanka instance;


    private SoundManager mSound { get; set; }

    private Guanka1LearnTimeCtr mGuanka1 { get; set; }
    private MonkeyLearnTimeCtr mGuanka2 { get; set; }


    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        mSound = gameObject.AddComponent<SoundManager>();
        mSound.PlayBgAsync("bgmusic_loop7", "bgmusic_loop7", 0.3f);

        Reset();
    }

    /// <summary>
    /// This is also the callback MonkeyLearnTimeCtr passes to the game-over panel, so a replay
    /// starts again from the first controller.
    /// </summary>
    public void Reset()
    {
        TopTitleCtl.instance.Reset();

        mGuanka1 = UguiMaker.newGameObject("Guanka1", transform).gameObject.AddComponent<Guanka1LearnTimeCtr>();

        if (null != mGuanka2)
        {
            Destroy(mGuanka2.gameObject);
        }
    }


    // 开始第二个游戏
    public void BeginGuanka2()
    {
        if (null != mGuanka1)
        {
            Destroy(mGuanka1.gameObject);
        }

        mGuanka2 = UguiMaker.newGameObject("Guanka1", transform).gameObject.AddComponent<MonkeyLearnTimeCtr>();
    }
}
