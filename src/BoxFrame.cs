/*
 * Runs one fish-counting box. OnEnter builds the fish picture, number text and minus and plus
 * buttons on first use, then eases the box to its target. The buttons change selectNumber through
 * SetNumber, and OnLeaveOff slides the box 600 units right. Both movements are coroutines that the
 * caller starts and can wait on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 数鱼的方框:左边是鱼的图片,右边是数字,点击加减按钮选择鱼的数量
/// </summary>
public class BoxFrame : MonoBehaviour
{
    /// <summary>
    /// 选择的数量
    /// </summary>
    public int selectNumber = 0;
    Text mText;
    SoundManager soundMgr;

    /// <summary>
    /// 方框进入到_targetPos,并生成鱼图片、数字和加减按钮
    /// </summary>
    public IEnumerator OnEnter(Vector3 _targetPos, string _fishName)
    {
        // mText marks that the children exist, so entering the same box again keeps its number and
        // adds no second set of buttons.
        if (mText == null)
        {
            Image fish = UguiMaker.newImage("fish", transform, "happyfish_sprite", _fishName, false, LoadResourcesEnum.Ab);
            fish.rectTransform.sizeDelta = new Vector2(130, 100);
            fish.transform.localPosition = new Vector3(-95, 0, 0);

            mText = UguiMaker.newText("number", transform);
            mText.rectTransform.sizeDelta = new Vector2(90, 100);
            mText.transform.localPosition = new Vector3(45, 0, 0);
            mText.fontSize = 70;
            mText.alignment = TextAnchor.MiddleCenter;
            mText.raycastTarget = false;
            mText.text = selectNumber.ToString();

            Image minus = UguiMaker.newImage("btn_minus", transform, "happyfish_sprite", "btn_minus", true, LoadResourcesEnum.Ab);
            minus.rectTransform.sizeDelta = new Vector2(60, 60);
            minus.transform.localPosition = new Vector3(-15, 0, 0);
            // The handlers pass the new value unchecked; SetNumber rejects anything outside 0 to
            // 9.
            EventTriggerListener.Get(minus.gameObject).onClick = delegate (GameObject go) { SetNumber(selectNumber - 1); };

            Image add = UguiMaker.newImage("btn_add", transform, "happyfish_sprite", "btn_add", true, LoadResourcesEnum.Ab);
            add.rectTransform.sizeDelta = new Vector2(60, 60);
            add.transform.localPosition = new Vector3(130, 0, 0);
            EventTriggerListener.Get(add.gameObject).onClick = delegate (GameObject go) { SetNumber(selectNumber + 1); };
        }

        Vector3 startPos = transform.localPosition;
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // sin(0.5πi) moves fast at first and slows near the target over about 20 steps; the exact
        // target is set afterwards because the float steps may stop short.
        for (float i = 0; i <= 1f; i += 0.05f)
        {
            transform.localPosition = Vector3.Lerp(startPos, _targetPos, Mathf.Sin(0.5f * Mathf.PI * i));
            yield return wf;
        }
        transform.localPosition = _targetPos;
    }

    /// <summary>
    /// 数量在0~9之间
    /// </summary>
    void SetNumber(int _num)
    {
        // Rejected values do nothing and play no sound, so minus at 0 or plus at 9 is ignored.
        if (_num < 0 || _num > 9) return;
        selectNumber = _num;
        mText.text = selectNumber.ToString();
        // The SoundManager is added only on the first accepted change.
        if (soundMgr == null) soundMgr = gameObject.AddComponent<SoundManager>();
        soundMgr.PlayShort("happyfish_sound", "buttonDown", 0.2f);
    }

    /// <summary>
    /// 方框向右离开
    /// </summary>
    public IEnumerator OnLeaveOff()
    {
        Vector3 startPos = transform.localPosition;
        Vector3 endPos = startPos + new Vector3(600, 0, 0);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1f; i += 0.05f)
        {
            transform.localPosition = Vector3.Lerp(startPos, endPos, Mathf.Sin(0.5f * Mathf.PI * i));
            yield return wf;
        }
        transform.localPosition = endPos;
    }
}
