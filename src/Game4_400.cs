/*
 * Runs a tap-to-mark task: each ItemTempParam tile under "layout1" toggles between sprites bg0 and
 * bg1 on click, and OK scores the three groups a0, a1 and a2 separately. ClkItem ignores clicks
 * once ClkOK sets m_clickok. NextGame follows a second later to stop the timer and pass the
 * statistics on.
 */
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Game4_400 : MonoBehaviour
{
    private OKBtnCtl mOK;
    private InputPlane mInput;
    private GameStatistics mGameStatistics = new GameStatistics();
    private bool m_clickok;

    void Start()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        mInput = InputPlane.Create(transform, 1, 10, InputFlush, InputHide, SideEnum.down);

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1.0f);

        foreach(var one in transform.Find("layout1").GetComponentsInChildren<ItemTempParam>())
        {
            EventTriggerListener.Get(one.gameObject).onClick = ClkItem;
        }
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1.0f);
        // Set before counting, and ClkItem checks it, so tiles stop changing once OK is pressed.
        m_clickok = true;

        int count1 = 0;
        int count2 = 0;
        int count3 = 0;
        // A tile counts as marked when its sprite name contains "bg1".
        foreach (var one in transform.Find("layout1/a0").GetComponentsInChildren<ItemTempParam>())
        {
            if (one.GetComponent<Image>().sprite.name.Contains("bg1"))
            {
                count1++;
            }
        }
        foreach (var one in transform.Find("layout1/a1").GetComponentsInChildren<ItemTempParam>())
        {
            if (one.GetComponent<Image>().sprite.name.Contains("bg1"))
            {
                count2++;
            }
        }
        foreach (var one in transform.Find("layout1/a2").GetComponentsInChildren<ItemTempParam>())
        {
            if (one.GetComponent<Image>().sprite.name.Contains("bg1"))
            {
                count3++;
            }
        }

        // Three separate results: a0 needs exactly 8 marked tiles, a1 needs 9 and a2 needs 6, so
        // one too many fails just like one too few.
        mGameStatistics.Add(8 == count1);
        mGameStatistics.Add(9 == count2);
        mGameStatistics.Add(6 == count3);

        return true;
    }

    public void InputFlush(int number)
    {

    }

    public void InputHide()
    {

    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void ClkItem(GameObject obj)
    {
        if (m_clickok)
        {
            return;
        }

        SoundManager.Get().PlayShort("inputnumclick", 1);
        Image img = obj.GetComponent<Image>();

        // Any sprite whose name lacks "bg0", not just bg1, is switched to bg0.
        if(img.sprite.name.Contains("bg0"))
        {
            img.sprite = ResAb.LoadSprite("4-400_sprite", "bg1");
        }
        else
        {
            img.sprite = ResAb.LoadSprite("4-400_sprite", "bg0");
        }
    }
}
