/*
 * Drives one key of the number pad. Start finds the "bg" and "num" child images, a press swaps
 * them to the pressed look, and a release restores the released look and passes the key's number
 * to InputToolCtl.instance. All colors and sprites come from that shared controller, so it must
 * exist before any key is touched. Digits 0 to 9 index the sprite lists directly, while -1 and -2
 * use slots 10 and 11.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputToolBtn : MonoBehaviour
{
    #region Private Fields

    private Image mBg;
    private Image mNum;

    #endregion Private Fields

    #region Public Fields

    /// <summary>
    /// Key value: 0 to 9 for digits, -1 for delete and -2 for confirm, as callbackSetNumber treats
    /// them; for digits it is also the index into the controller's sprite lists.
    /// </summary>
    public int number;

    #endregion Public Fields

    #region Private Methods

    // Use this for initialization
    private void Start()
    {
        mBg = gameObject.transform.Find("bg").GetComponent<Image>();
        mNum = gameObject.transform.Find("num").GetComponent<Image>();

        // The handlers are hooked on the bg child's object rather than on this object.
        EventTriggerListener listener = EventTriggerListener.Get(mBg.gameObject);
        listener.onDown = OnDown;
        listener.onUp = OnUp;
    }

    private void OnDown(GameObject go)
    {
        // A pressed background sprite is used when the controller has one; otherwise the
        // background is tinted with mColorDown.
        if (null != InputToolCtl.instance.bg_down)
        {
            mBg.sprite = InputToolCtl.instance.bg_down;
        }
        else
        {
            mBg.color = InputToolCtl.instance.mColorDown;
        }
        // The digit sprite is swapped only when the pressed list has entries; when it is filled it
        // needs at least 12 sprites, because -1 and -2 read slots 10 and 11.
        if (0 < InputToolCtl.instance.number_btn_down.Count)
        {
            switch (number)
            {
                case -1:
                    mNum.sprite = InputToolCtl.instance.number_btn_down[10];
                    break;

                case -2:
                    mNum.sprite = InputToolCtl.instance.number_btn_down[11];
                    break;

                default:
                    mNum.sprite = InputToolCtl.instance.number_btn_down[number];
                    break;
            }
        }
    }

    private void OnUp(GameObject go)
    {
        // Restores the released look with its click sound, then hands the number to the
        // controller, which updates the typed value or, for -2, finishes and hides the pad.
        SetSpriteUp(true);
        InputToolCtl.instance.callbackSetNumber(number);
    }

    #endregion Private Methods

    #region Public Methods

    /// <summary>
    /// Puts the key back in its released look; InputToolCtl.Init calls it with play_sound false to
    /// reset every key silently when the pad is shown again.
    /// </summary>
    public void SetSpriteUp(bool play_sound)
    {
        if (null != InputToolCtl.instance.bg_up)
        {
            mBg.sprite = InputToolCtl.instance.bg_up;
        }
        else
        {
            mBg.color = InputToolCtl.instance.mColorUp;
        }
        switch (number)
        {
            // Delete uses slot 10 of the released list and its own sound.
            case -1:
                if (play_sound)
                {
                    SoundManager.instance.PlayShort("按钮-增加减少");
                }
                if (0 < InputToolCtl.instance.number_btn_up.Count)
                {
                    mNum.sprite = InputToolCtl.instance.number_btn_up[10];
                }
                break;

            // Confirm uses slot 11 and a different sound from the digit keys.
            case -2:
                if (play_sound)
                {
                    SoundManager.instance.PlayShort("按钮点击正确");
                }
                if (0 < InputToolCtl.instance.number_btn_up.Count)
                {
                    mNum.sprite = InputToolCtl.instance.number_btn_up[11];
                }
                break;

            default:
                if (play_sound)
                {
                    SoundManager.instance.PlayShort("inputnumclick");
                }
                if (0 < InputToolCtl.instance.number_btn_up.Count)
                {
                    mNum.sprite = InputToolCtl.instance.number_btn_up[number];
                }
                break;
        }
    }

    #endregion Public Methods
}
