/*
 * Builds and drives one animal character placed in a UI hierarchy. Create instantiates the prefab
 * chosen by the animal id, adds two shadow images and a box collider, and stores id, side and
 * house number. Unity's Start then calls Flush, which poses the spine skeleton by side and shows
 * the house number as digit images. Because Flush reads mShadow0 and mBox, an instance must come
 * from Create and not straight from the prefab. The Say methods play spine animations on track 1
 * and sounds through FindTheHouseNumberCtl.instance, so that controller must already exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class FindTheHouseNumberAnimal : MonoBehaviour
{
    public static FindTheHouseNumberAnimal gSelect;

    public RectTransform mRtran;
    public RectTransform mRtranNum;
    public Image mShadow0;
    public Image mShadow1;
    public BoxCollider mBox;

    public int mdata_id;
    public int mdata_side;
    public int mdata_houseid;
    public SkeletonGraphic mSpine;
    public string spine_idle;
    public string spine_correct;
    public string spine_error;
    public List<Image> mNums = new List<Image>();

    public Vector3 pos_left = Vector3.zero;
    public Vector3 pos_right = Vector3.zero;
    public Vector3 scale_left = Vector3.one;
    public Vector3 scale_right = Vector3.one;

    public static FindTheHouseNumberAnimal Create(int id, int side, int houseid, Transform _parent)
    {
        // The prefab name is "spine" plus the id, so id 3 loads "spine3"; mSpine and the animation
        // names must already be set on that prefab.
        FindTheHouseNumberAnimal _animal = ResManager.GetPrefab("findthehousenumber_prefab", "spine" + id).GetComponent<FindTheHouseNumberAnimal>();
        _animal.transform.SetParent(_parent);
        _animal.transform.localScale = Vector3.one;
        _animal.mRtran = _animal.GetComponent<RectTransform>();
        _animal.mdata_id = id;
        _animal.mdata_side = side;
        _animal.mdata_houseid = houseid;
        _animal.gameObject.layer = LayerMask.NameToLayer("UI");
        _animal.mShadow0 = UguiMaker.newImage("mShadow0", _animal.transform, "findthehousenumber_sprite", "shadow", false, LoadResourcesEnum.Ab);
        _animal.mShadow0.transform.SetAsFirstSibling();
        _animal.mShadow0.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        _animal.mShadow1 = UguiMaker.newImage("mShadow1", _animal.transform, "findthehousenumber_sprite", "shadow", false, LoadResourcesEnum.Ab);
        // Both shadows are moved to index 0, so mShadow1, which is added second, ends up first and
        // is drawn behind mShadow0; both are drawn behind the skeleton.
        _animal.mShadow1.transform.SetAsFirstSibling();
        _animal.mShadow1.transform.localScale = new Vector3(1, 0.5f, 1);
        _animal.mShadow1.rectTransform.anchoredPosition = new Vector2(0, 0);
        _animal.mShadow1.color = new Color32(255, 255, 255, 132);
        _animal.mBox = UguiMaker.newGameObject("mBox", _animal.transform).AddComponent<BoxCollider>();
        // This is the default small hit box; SetBoxSize restores the same values when is_big is
        // false.
        _animal.mBox.size = new Vector3(91.48f, 157.2f, 1);
        _animal.mBox.center = new Vector3(0, 0, 0);
        if (ApkInfo.IsChinese() == false)
        {
            // Only non-Chinese builds swap the sprite, and the prefab must have a child named
            // "ques".
            _animal.transform.Find("ques").GetComponent<Image>().sprite = ResManager.GetSprite("findthehousenumber_sprite", "ques2_en", LoadResourcesEnum.Ab);
        }
        return _animal;
    }

    void Start()
    {
        this.Flush(mdata_side, mdata_houseid);
    }

    public void Flush(int side, int houseid)
    {
        // A negative side uses the left pose; zero or any positive value uses the right pose.
        if(side < 0)
        {
            mSpine.transform.localPosition = pos_left;
            mSpine.transform.localScale = scale_left;
        }
        else
        {
            mSpine.transform.localPosition = pos_right;
            mSpine.transform.localScale = scale_right;
        }
        mSpine.AnimationState.SetAnimation(1, spine_idle, true);
        // The three digit images are built once and reused by later Flush calls.
        if (null == mRtranNum)
        {
            mRtranNum = UguiMaker.newGameObject("mRtranNum", transform).GetComponent<RectTransform>();
            mRtranNum.transform.localScale = new Vector3(0.15f, 0.15f, 1);
            for (int i = 0; i < 3; i++)
            {
                Image _png = UguiMaker.newImage(i.ToString(), mRtranNum, "public", "default0", false, LoadResourcesEnum.Ab);
                mNums.Add(_png);
                _png.color = new Color32(144, 41, 41, 255);
            }
        }
        // The digits get a different offset depending on the language check, (172, 394) or (301,
        // 394).
        if(ApkInfo.IsChinese())
        {
            Common.FlushImageNum(mNums, houseid, new Vector3(172, 394, 0), "public", "default");
        }
        else
        {
            Common.FlushImageNum(mNums, houseid, new Vector3(301, 394, 0), "public", "default");
        }

        // The shadow and the collider follow the skeleton's x, so a pose change moves them with
        // it.
        mShadow0.rectTransform.anchoredPosition = new Vector3(mSpine.rectTransform.anchoredPosition.x, -3.33f);
        mBox.transform.localPosition = new Vector3(mSpine.rectTransform.anchoredPosition.x, 61.4f);
    }

    public void SetBoxSize(bool is_big)
    {
        if (is_big)
        {
            mBox.size = new Vector3(256, 157.2f, 1);
            // The wide box is shifted 82 units toward the other side: side -1 gives center x +82,
            // and side 1 gives -82.
            mBox.center = new Vector3((mdata_side < 0 ? 1 : -1) * 82, 0, 0);
        }
        else
        {
            mBox.size = new Vector3(91.48f, 157.2f, 1);
            mBox.center = new Vector3(0, 0, 0);
        }
    }

    public void ShowAnimal(bool _show)
    {
        mBox.gameObject.SetActive(_show);
        mSpine.gameObject.SetActive(_show);
        mShadow0.gameObject.SetActive(_show);
        // This stops an unfinished TShow, so hiding freezes the scale, and showing again restarts
        // the grow from zero.
        this.StopAllCoroutines();
        if(_show)
        {
            this.StartCoroutine("TShow");
        }
    }

    IEnumerator TShow()
    {
        Vector3 scale = Vector3.one;
        if(mdata_side < 0)
            scale = scale_left;
        else
           scale = scale_right;

        // It grows from zero in roughly ten 0.1 steps, waiting 0.01 s per step. The line after the
        // loop snaps to the exact target because the loop never reaches 1.
        for(float i = 0; i < 1; i += 0.1f)
        {
            mSpine.transform.localScale = Vector3.Lerp(Vector3.zero, scale, (i));
            yield return new WaitForSeconds(0.01f);
        }
        mSpine.transform.localScale = scale;
    }

    public void SayNo()
    {
        mSpine.AnimationState.SetAnimation(1, spine_error, false);
        // The error clip plays once, then the idle loop is queued so the animal settles back.
        mSpine.AnimationState.AddAnimation(1, spine_idle, true, 0);
        FindTheHouseNumberCtl.instance.mSound.PlayShort("aa_animal_sound", MDefine.GetAnimalNameByID_CH(mdata_id) + "1", 1);
    }

    public void SayYes()
    {
        FindTheHouseNumberCtl.instance.mSound.PlayShort("aa_animal_sound", MDefine.GetAnimalNameByID_CH(mdata_id) + "0", 1);
        // This loops the correct clip with nothing queued, so it keeps playing until another
        // SetAnimation replaces it.
        mSpine.AnimationState.SetAnimation(1, spine_correct, true);
    }
    
    public void SayYesOnce()
    {
        FindTheHouseNumberCtl.instance.mSound.PlayShort("aa_animal_sound", MDefine.GetAnimalNameByID_CH(mdata_id) + "0", 1);
        mSpine.AnimationState.SetAnimation(1, spine_correct, false);
        // The correct clip plays twice in a row before the idle loop resumes.
        mSpine.AnimationState.AddAnimation(1, spine_correct, false, 0);
        mSpine.AnimationState.AddAnimation(1, spine_idle, true, 0);
    }

    public Vector3 mResetPos = Vector3.zero;
    public void InitScene3()
    {
        // The skeleton's current position is saved as its reset point, and the skeleton is moved
        // to last sibling so it draws above the shadows and the number.
        mResetPos = mSpine.rectTransform.anchoredPosition3D;
        mSpine.transform.SetAsLastSibling();
    }
}
