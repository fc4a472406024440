/*
 * Counting exercise with copied items: pressing a template DragItem makes a clone with a random
 * height, which the player drags into one of three stations, and pressing a placed clone picks it
 * up again. Dropping on a station puts the clone in its input_space and fans all its items out by
 * angle; dropping anywhere else destroys it. ClkOK compares each station's item count with its
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game4_207 : MonoBehaviour 
{

    OKBtnCtl mOK;
    DragItem mSelect;
    Vector3 mOffset;
    bool m_clickok;

    GameStatistics mGameStatistics = new GameStatistics();

    // Use this for initialization
    void Start()
    {
        mGameStatistics.BeginRecordTime();

        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();

        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_clickok) return;

        if (Input.GetMouseButtonDown(0))
        {
            CommonTrain.getMouseHitObj(out mSelect, out mOffset);

            if (null != mSelect)
            {
                //克隆一个模型只用于拉动
                if (mSelect.gameObject.name.Equals("kelong"))
                {
                    mSelect.transform.SetParent(transform);
                    mSelect.transform.SetAsLastSibling();
                    mOffset = transform.worldToLocalMatrix.MultiplyPoint(mSelect.transform.position) - CommonTrain.getMouseLocalPos(transform);
                }
                else
                {
                    // Any item not named kelong acts as a template that stays in place. The copy
                    // gets width 148 and a height from 420 to 599, since integer Random.Range
                    // excludes its maximum.
                    mSelect = (Instantiate(mSelect.gameObject) as GameObject).GetComponent<DragItem>();
                    mSelect.gameObject.name = "kelong";

                    Vector2 size = new Vector2(148, Random.Range(420, 600));
                    mSelect.transform.Find("imgMain").GetComponent<RectTransform>().sizeDelta = size;             
                    mSelect.GetComponent<RectTransform>().sizeDelta = size;
                    BoxCollider bc = mSelect.GetComponent<BoxCollider>();
                    bc.size =size;
                    bc.center = new Vector3(0, bc.size.y * 0.5f);

                    mSelect.transform.SetParent(transform);
                    // SetParent keeps the world pose by default, so the copy's scale is reset to
                    // one after reparenting.
                    mSelect.transform.localScale = Vector3.one;
                    mSelect.transform.SetAsLastSibling();
                }

                SoundManager.Get().PlayShort("select0");
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (null != mSelect)
                mSelect.transform.localPosition = CommonTrain.getMouseLocalPos(transform) + mOffset;
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (null != mSelect)
            {
                DragItemStation targetStation = null;
                CommonTrain.getMouseHitObj(out targetStation, out mOffset);

                if (null != targetStation)
                {
                    mSelect.transform.SetParent(targetStation.transform.Find("input_space"));
                    mSelect.transform.localPosition = Vector3.zero;

                    DragItem[] bags = targetStation.transform.GetComponentsInChildren<DragItem>();
                    // The station name must be 0, 1 or 2 and picks a total fan angle of 20, 17 or
                    // 30 degrees; s splits that angle into equal steps. Example: station 0 with 3
                    // items gives s = 5 and angles -5, 0 and 5.
                    float aa = (new float[] { 20, 17, 30 })[int.Parse(targetStation.gameObject.name)];
                    float s = aa / (1 + bags.Length);

                    for (int i = 0; i < bags.Length; ++i)
                    {
                        bags[i].transform.localEulerAngles = new Vector3(0, 0, -0.5f * aa + (i + 1) * s);
                    }

                    SoundManager.Get().PlayShort("进去");
                }
                else
                {
                    // Dropping off a station deletes the clone, including a placed clone that was
                    // dragged back out.
                    Object.Destroy(mSelect.gameObject);
                }
                mSelect = null;
            }
        }
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1);
        m_clickok = true;

        for (int i = 0; i < 3; ++i)
        {
            int num = transform.Find("layout/" + i + "/input_space").childCount;
            // Station i is right when the number of children in its input_space, written as text,
            // equals its Text label exactly; for example, label 4 needs four items.
            mGameStatistics.Add(num.ToString().Equals( transform.Find("layout/" + i + "/Text").GetComponent<Text>().text));
        }
        
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
