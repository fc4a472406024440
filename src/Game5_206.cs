/*
 * Two draggable animals, mAnimal0 and mAnimal1, are set in the Inspector; each has "shadow",
 * "body" and "head" children. Pressing on an Image whose parent is a DragItem lifts that item at
 * full scale and shows only the head. A drop on a DragItemStation parks it there, smaller. A drop
 * anywhere else returns it with body and shadow shown again. OK scores each animal by the name of
 * the station it ended up under.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Game5_206 : MonoBehaviour
{
    OKBtnCtl mOK;
    DragItem mSelect;
    public Transform mAnimal0;
    public Transform mAnimal1;
    bool m_clickok = false;
    GameStatistics mGameStatistics = new GameStatistics();
    Vector3 mOffset = Vector3.zero;

    void Start()
    {
        mGameStatistics.BeginRecordTime();
        mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
        mOK.Show();
        transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1);
    }

    public void Update()
    {
        if (m_clickok) return;
        if (Input.GetMouseButtonDown(0))
        {
            Image image = null;
            // mSelect was set to null at the last release, so it stays null when no Image is hit.
            CommonTrain.getMouseHitObj<Image>(out image, ref mOffset);
            if (null != image)
            {
                // Only an Image whose direct parent carries DragItem starts a drag; hitting any
                // other Image gives null and nothing moves.
                mSelect = image.transform.parent.GetComponent<DragItem>();
            }
            if (null != mSelect)
            {
                mSelect.transform.SetParent(transform);
                mSelect.transform.SetAsLastSibling();
                mSelect.transform.localScale = Vector3.one;
                mSelect.transform.Find("shadow").gameObject.SetActive(false);
                mSelect.transform.Find("body").gameObject.SetActive(false);
                mSelect.transform.Find("head").gameObject.SetActive(true);
                // The offset is recomputed from the item's own position after reparenting,
                // replacing what getMouseHitObj wrote, so the hold step keeps the grab point
                // steady.
                mOffset = CommonTrain.getMouseLocalPos(transform) - mSelect.transform.localPosition;
                SoundManager.Get().PlayShort("select0");
            }
        }

        if (Input.GetMouseButton(0) && null != mSelect)
        {
            mSelect.transform.localPosition = mOffset + CommonTrain.getMouseLocalPos(transform);
        }

        if (Input.GetMouseButtonUp(0) && null != mSelect)
        {
            DragItemStation stationitem;
            CommonTrain.getMouseHitObj<DragItemStation>(out stationitem, ref mOffset);
            if (null != stationitem)
            {
                mSelect.transform.SetParent(stationitem.transform);
                // A parked animal sits 30 units above its station's origin at 0.65 scale; the
                // head-only look is kept.
                mSelect.transform.localPosition = new Vector3(0, 30, 0);
                mSelect.transform.localScale = 0.65f * Vector3.one;
                SoundManager.Get().PlayShort("进去");
            }
            else
            {
                // The return leaves the animal a child of this root and puts it at sibling index
                // 2, then restores the full-body view it had before pickup.
                mSelect.ResetPos(40);
                mSelect.transform.SetSiblingIndex(2);
                mSelect.transform.Find("shadow").gameObject.SetActive(true);
                mSelect.transform.Find("body").gameObject.SetActive(true);
                mSelect.transform.Find("head").gameObject.SetActive(false);
            }
            mSelect = null;
        }
    }

    public bool ClkOK()
    {
        Invoke("NextGame", 1);

        m_clickok = true;

        // Both checks rely on the parent's name. An animal never dropped, or dropped on another
        // station, has a different parent name and scores false.
        mGameStatistics.Add(mAnimal0.parent.gameObject.name.Equals("2-4"));
        mGameStatistics.Add(mAnimal1.parent.gameObject.name.Equals("1-3"));

        return true;
    }

    void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
