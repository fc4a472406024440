/*
 * A colouring grid of four groups with five cells each, found under "bg/fill/i/j". Clicking a cell
 * switches it between white and red. After each click every group's red cells are recounted and
 * the count is shown in its "bg/fruit/fruit{i}/Text" label. OK locks the grid and adds one result
 * per group, comparing its red count with a fixed target.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Game5_204 : MonoBehaviour
{
    OKBtnCtl mOK;
    bool m_clickok = false;
    GameStatistics mGameStatistics = new GameStatistics();

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
        // The nested loops assume exactly 4 x 5 cells exist; Transform.Find returns null for a
        // missing path, and the chained .gameObject would then throw.
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                EventTriggerListener.Get(transform.Find("bg/fill/" + i + "/" + j).gameObject).onClick = ClkObj;
            }
        }
    }

    public bool ClkOK()
    {
        m_clickok = true;

        Invoke("NextGame", 1);

        int[] num = new int[4];
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                Image image = transform.Find("bg/fill/" + i + "/" + j).gameObject.GetComponent<Image>();
                // A cell counts as red when its green channel is below 0.5. The red used here has
                // green 82/255 ≈ 0.32 and white has 1, so the two never mix up.
                if (image.color.g < 0.5f)
                {
                    num[i]++;
                }
            }
        }

        // Targets by group: 3, 3, 5 and 4 red cells. A group with 2 red cells adds false.
        mGameStatistics.Add(3 == num[0]);
        mGameStatistics.Add(3 == num[1]);
        mGameStatistics.Add(5 == num[2]);
        mGameStatistics.Add(4 == num[3]);
        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }

    public void ClkObj(GameObject obj)
    {
        if (m_clickok) return;

        Image image = obj.GetComponent<Image>();
        Color32 mycolor = new Color32(255, 82, 82, 255);
        // A white cell turns red, and any other colour goes back to white, so each click flips the
        // cell.
        if (image.color.g > 0.5f)
        {
            image.color = mycolor;
        }
        else
        {
            image.color = Color.white;
        }

        // Recounts the whole grid rather than adjusting one counter, so the labels always match
        // what is on screen.
        int[] num = new int[4];
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                image = transform.Find("bg/fill/" + i + "/" + j).gameObject.GetComponent<Image>();
                if (image.color.g < 0.5f)
                {
                    num[i]++;
                }
            }
            transform.Find("bg/fruit/fruit" + i + "/Text").GetComponent<Text>().text = num[i].ToString();
        }
    }
}
