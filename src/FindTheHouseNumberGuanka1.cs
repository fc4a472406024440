/*
 * Runs the first level of a house-number matching game: the player drags each animal's head onto
 * the grid cell whose code matches that animal's house number. Init chooses six cell numbers and
 * six animal ids, and Begin must follow it, because TBegin builds the 5-column by 8-row grid of
 * named colliders and the animals from that data. Update then handles press, drag and release by
 * raycasting. A correct drop starts TCorrect, which counts matches and loads the next scene after
 * the sixth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FindTheHouseNumberGuanka1 : MonoBehaviour
{
    RawImage mBg;
    RectTransform mRectBox;
    /// <summary>
    /// Number of correct drops. TCorrect moves on to the next scene when it reaches 6.
    /// </summary>
    int mdata_correct_count;

    List<FindTheHouseNumberAnimal> mAnimal = new List<FindTheHouseNumberAnimal>();
    List<ParticleSystem> mEffects = new List<ParticleSystem>();

    /// <summary>
    /// After Init, holds each animal's target cell encoded as row*100+column, the same format as
    /// the collider names built in TBegin.
    /// </summary>
    List<int> mdata_find_ids = new List<int>();
    List<int> mdata_animal_id = new List<int>();

    FindTheHouseNumberAnimal mSelect;
    Image mSelectHead;
    /// <summary>
    /// Offset added to the mouse position while dragging the head. Nothing here changes it from
    /// zero.
    /// </summary>
    Vector3 temp_select = Vector3.zero;

    bool updata = true;

    public void Init()
    {
        mBg = UguiMaker.newRawImage("mBg", transform, "findthehousenumber_texture", "bg1", false);
        mBg.rectTransform.sizeDelta = new Vector2(1734, 960);

        // Values from 1 to 40 index the 40 grid cells, numbered row by row with five cells per
        // row.
        mdata_find_ids = Common.GetMutexValue(1, 40, 6);
        mdata_animal_id = Common.BreakRank(new List<int>() { 2, 3, 5, 6, 11, 12 });

        // The loop runs over the animal count (6), so mdata_find_ids must hold at least six
        // entries. Example: 17 gives row (16/5)+1 = 4 and column (16%5)+1 = 2, which encodes as
        // 402.
        for (int i = 0; i < mdata_animal_id.Count; i++)
        {
            int num1 = (mdata_find_ids[i] - 1) / 5 + 1;
            int num2 = (mdata_find_ids[i] - 1) % 5 + 1;
            mdata_find_ids[i] = num1 * 100 + num2;
        }
    }

    public void Begin()
    {
        StartCoroutine("TBegin");
    }

    IEnumerator TBegin()
    {
        mRectBox = UguiMaker.newGameObject("mRectBox", transform.transform).GetComponent<RectTransform>();
        float width = 98;
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                // Each cell's name is row, then "0", then column. For example, i=3 and j=1 gives
                // "402", which matches the encoding from Init, so the drop check can parse the
                // name as an int and compare it directly.
                BoxCollider box = UguiMaker.newGameObject("mRectBox", mRectBox).AddComponent<BoxCollider>();
                box.size = new Vector3(80, 80, 1);
                box.gameObject.name = (i + 1).ToString() + "0" + (j + 1).ToString();
                // Columns sit 98 apart, starting at x = -198. Rows sit 89 apart, with row 1 at the
                // bottom (y = -298) and rising.
                box.transform.localPosition = new Vector3(width * 4 * -0.5f + width * j - 2, -300 + i * (width - 9) + 2);
            }
        }

        for (int i = 0; i < mdata_animal_id.Count; i++)
        {
            // The first three animals stand in a column on the left at x = -370 and the rest on
            // the right at x = 390, each 150 lower than the one before.
            int direct = i < 3 ? -1 : 1;
            FindTheHouseNumberAnimal animal = FindTheHouseNumberAnimal.Create(mdata_animal_id[i], direct, mdata_find_ids[i], transform);
            animal.mRtran.anchoredPosition3D = new Vector3(direct * 380 + 10, (i % 3) * (-150) - 10, 0);
            animal.SetBoxSize(true);
            mAnimal.Add(animal);
        }

        FindTheHouseNumberCtl.instance.mSound.PlayShort("素材出现通用音效");

        for (float f = 0; f < 1; f += 0.05f)
        {
            Vector3 lscale = Vector3.Lerp(Vector3.zero, Vector3.one, f);
            for (int i = 0; i < mAnimal.Count; i++)
                mAnimal[i].transform.localScale = lscale;
            yield return new WaitForSeconds(0.01f);
        }

        // The stepped loop stops before f reaches 1, so the full scale is set here explicitly.
        for (int i = 0; i < mAnimal.Count; i++)
            mAnimal[i].transform.localScale = Vector3.one;

        FindTheHouseNumberCtl.instance.mSound.PlayTipDefaultAb("tip规则1" + ApkInfo.GetTipsLastName(), 1f, true);
    }

    void Update()
    {
        if (!updata)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            mSelect = null;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] results = Physics.RaycastAll(ray, 100);
            foreach (var result in results)
            {
                // Only hits whose collider's parent carries FindTheHouseNumberAnimal count as
                // picking an animal. Grid cells have no such parent, so they are skipped.
                mSelect = result.collider.gameObject.transform.parent.gameObject.GetComponent<FindTheHouseNumberAnimal>();
                if (null == mSelect)
                    continue;
                FindTheHouseNumberCtl.instance.mSound.PlayShort("select0");
                mSelect.ShowAnimal(false);

                // mSelectHead is set to null on every release, so in practice each press creates a
                // new head image rather than reusing one.
                if (null == mSelectHead)
                    mSelectHead = UguiMaker.newImage("mSelectHead", transform, "findthehousenumber_sprite", "head" + this.mSelect.mdata_id.ToString(), false);
                else
                {
                    mSelectHead.sprite = ResManager.GetSprite("findthehousenumber_sprite", "head" + this.mSelect.mdata_id.ToString());
                    mSelectHead.SetNativeSize();
                }
                mSelectHead.gameObject.SetActive(true);
                StartCoroutine("TShowHead");

                FindTheHouseNumberCtl.instance.mSound.PlayShort("select0");
                break;
            }
        }
        else if (null!=mSelect&&Input.GetMouseButton(0))
        {
            mSelectHead.rectTransform.anchoredPosition3D = Common.getMouseLocalPos(transform)+ temp_select; 
        }
        else if (null!=mSelect&&Input.GetMouseButtonUp(0))
        {
            // Stops the scale-up if the player releases before its five steps finish.
            StopCoroutine("TShowHead");
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] results = Physics.RaycastAll(ray, 100);
            int houseid = 0;
            int isright = 0;//0无效，-1错误，1正确

            foreach (var result in results)
            {
                // The first hit whose object name parses as an int is taken as the house the head
                // was dropped on. Animal colliders only count here if their names also parse as
                // ints.
                if (int.TryParse(result.collider.gameObject.name, out houseid))
                {
                    if (mSelect.mdata_houseid == houseid)
                        isright = 1;
                    else
                        isright = -1;
                    break;
                }
            }

            switch (isright)
            {
                case -1:
                    FindTheHouseNumberCtl.instance.mSound.PlayShort("按钮点击错误");
                    mSelect.ShowAnimal(true);
                    mSelect.SayNo();
                    FindTheHouseNumberCtl.instance.mSound.PlayTipDefaultAb("tip他不是住这里" + ApkInfo.GetTipsLastName(), 1f, false);
                    GlobalParam.AddQuesError();
                    break;
                case 0:
                    FindTheHouseNumberCtl.instance.mSound.PlayShort("move_reset");
                    mSelect.ShowAnimal(true);
                    break;
                case 1:
                    FindTheHouseNumberCtl.instance.mSound.PlayShort("按钮点击正确");
                    // TCorrect reads mSelect before its first yield, so it captures the animal
                    // selected now, even if a later press changes mSelect.
                    StartCoroutine(TCorrect(houseid));
                    GlobalParam.AddQuesCorrect();
                    break;
            }

            mSelectHead.gameObject.SetActive(false);
            mSelectHead = null;
        }
    }

    IEnumerator TShowHead()
    {
        for (float i = 0; i < 1; i += 0.2f)
        {
            mSelectHead.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * 1.5f, i);
            yield return new WaitForSeconds(0.01f);
        }
        mSelectHead.transform.localScale = Vector3.one * 1.5f;
    }

    IEnumerator TCorrect(int houseid)
    {
        Transform box = mRectBox.transform.Find(houseid.ToString());

        ParticleSystem ef = null;
        // Reuses any star effect that has finished playing and only creates a new one when every
        // pooled effect is still busy.
        for (int i = 0; i < mEffects.Count; i++)
            if (!mEffects[i].isPlaying)
            {
                ef = mEffects[i];
                break;
            }
        if (null == ef)
        {
            ef = ResManager.GetPrefab("effect_star0", "effect_star3").GetComponent<ParticleSystem>();
            UguiMaker.InitGameObj(ef.gameObject, mRectBox, "ef", box.transform.localPosition, Vector3.one);
            mEffects.Add(ef);
        }
        else
        {
            ef.transform.localPosition = box.transform.localPosition;
        }
        ef.Play();

        // A copy of the matched animal's head is left as a child of the cell, marking that house
        // as filled.
        Image head = UguiMaker.newImage("mSelectHead", box, "findthehousenumber_sprite", "head" + mSelect.mdata_id.ToString(), false);
        for (float i = 0; i < 1; i += 0.1f)
        {
            head.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i);
            yield return new WaitForSeconds(0.01f);
        }
        head.transform.localScale = Vector3.one;

        mdata_correct_count++;
        // Six is the number of animals in this level, so the level ends when each animal has been
        // placed.
        if(mdata_correct_count==6)
        {
            FindTheHouseNumberCtl.instance.mSound.PlayTipDefaultAb("恭喜你过关啦" + ApkInfo.GetTipsLastName(), 1f, false);
            yield return new WaitForSeconds(3.5f);
            FindTheHouseNumberCtl.instance.ShowSmoothEffect();
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(2f);
            FindTheHouseNumberCtl.instance.GotoScene("guanka2");
        }
    }
}
