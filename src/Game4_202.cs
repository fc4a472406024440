/*
 * Each click on an item flips its tempBool0 flag and switches its sprite between "f1" and "f0". On
 * OK, the flagged items under each of the three groups "layout/a0" to "layout/a2" are counted.
 * Each count must equal 5, 7 or 4 respectively, giving one result per group.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game4_202 : MonoBehaviour
{
    private OKBtnCtl mOK;
    private GameStatistics mGameStatistics = new GameStatistics();
    private bool m_clickok;

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, (Vector3)CommonTrain.gBottomRight + new Vector3(-110.0f, 10.0f), (Vector3)CommonTrain.gBottomRight + new Vector3(-110.0f, -180.0f), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1.0f);

        foreach (ItemTempParam item in transform.GetComponentsInChildren<ItemTempParam>())
        {
            EventTriggerListener.Get(item.gameObject).onClick = ClkItem;
        }
    }

    public bool ClkOK()
    {
        // Once m_clickok is set, ClkItem ignores clicks, so the counts below stay fixed until
        // NextGame runs.
        Invoke("NextGame", 1.0f);
        m_clickok = true;
        string[] eval = new string[] { "layout/a0", "layout/a1", "layout/a2" };
        int[] answer = new int[] { 5, 7, 4 };
        for (int evalIndex = 0; evalIndex < 3; evalIndex++)
        {
            string eval0 = eval[evalIndex];
            int find = 0;
            foreach (ItemTempParam item in transform.Find(eval0).GetComponentsInChildren<ItemTempParam>())
            {
                if (item.tempBool0)
                {
                    find++;
                }
            }

            // Only an exact count scores; marking 6 items in a group that needs 5 counts as wrong.
            mGameStatistics.Add(answer[evalIndex] == find);
        }
        return true;
    }

    private void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void ClkItem(GameObject obj)
    {
        if (m_clickok) return;
        ItemTempParam item = obj.GetComponent<ItemTempParam>();
        item.tempBool0 = !item.tempBool0;
        Image img = obj.GetComponent<Image>();
        img.sprite = ResAb.LoadSprite("4-202_sprite", item.tempBool0 ? "f1" : "f0");
        SoundManager.Get().PlayShort("inputnumclick");
    }
}
