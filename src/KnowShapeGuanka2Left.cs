/*
 * Sets up one left-side picture for the second level. On Start it collects its child boxes and
 * shows, picks one index at random as the question and slides itself in. Each index pairs a show,
 * the filled shape, with a box, the empty gap. The chosen index keeps its box visible and hides
 * its show, and every other index does the reverse. PlayCorrect later fills the gap and swaps the
 * picture for its spine object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KnowShapeGuanka2Left:MonoBehaviour{
    public RectTransform mRtran;
    public int mIndex;
    public SkeletonGraphic mSpine;
    int mdata_question_index = 0;
    public List<GameObject> mListShows = new List<GameObject>();
    public List<GameObject> mListBoxs = new List<GameObject>();
    void Start()
    {
        this.mRtran = gameObject.GetComponent<RectTransform>();
        // Looks for box{i}-{k}, with k from 0 to 3, and for show{i}. The scan stops at the first i
        // with no show, and it reads at most 20 indices.
        for (int i = 0; i < 20; i++)
        {
            Transform box0 = transform.Find("box" + i + "-0");
            Transform box1 = transform.Find("box" + i + "-1");
            Transform box2 = transform.Find("box" + i + "-2");
            Transform box3 = transform.Find("box" + i + "-3");
            if (null != box0)
            {
                mListBoxs.Add(box0.gameObject);
            }
            if (null != box1)
            {
                mListBoxs.Add(box1.gameObject);
            }
            if (null != box2)
            {
                mListBoxs.Add(box2.gameObject);
            }
            if (null != box3)
            {
                mListBoxs.Add(box3.gameObject);
            }
            Transform show = transform.Find("show" + i);
            if (null != show)
            {
                mListShows.Add(show.gameObject);
            }
            else
            {
                break;
            }
        }

        // Example: with 4 boxes, Random.Range(0, 1000) % 4 gives 0 to 3. The two lists are indexed
        // together below, so each prefab needs boxes and shows in matching order and count.
        mdata_question_index = Random.Range(0, 1000) % mListBoxs.Count;

        for (int i = 0; i < mListBoxs.Count; i++)
        {
            if (i == mdata_question_index)
            {
                mListShows[i].gameObject.SetActive(false);
            }
            else
            {
                mListBoxs[i].gameObject.SetActive(false);
            }
        }
        StartCoroutine("TMoveIn");
    }

    public void PlayCorrect()
    {
        StartCoroutine("TPlayCorrect");
    }

    IEnumerator TPlayCorrect()
    {
        // Fills the gap first; after 1 s the spine object appears and the "bg" child and all shows
        // are hidden.
        for (int i = 0; i < mListBoxs.Count; i++)
        {
            mListBoxs[i].gameObject.SetActive(false);
            mListShows[i].gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(1);
        mSpine.gameObject.SetActive(true);
        transform.Find("bg").gameObject.SetActive(false);
        for (int i = 0; i < mListBoxs.Count; i++)
        {
            mListShows[i].gameObject.SetActive(false);
        }
    }

    IEnumerator TMoveIn()
    {
        Vector3 pos0 = new Vector3(-1079, -27, 0);
        Vector3 pos1 = new Vector3(-229, -27, 0);
        // Ease-out slide from x -1079 to -229 in about 13 steps; the line after the loop snaps it
        // to the exact end.
        for (float i = 0; i < 1; i += 0.08f)
        {
            this.mRtran.anchoredPosition3D = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }
        this.mRtran.anchoredPosition3D = pos1;
    }
}
