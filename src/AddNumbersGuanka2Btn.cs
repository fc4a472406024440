/*
 * One cell of the second level's grid. Init builds the background and digit images on its first
 * call, then colours the cell and shows its number, or hides the digit when the number is -1.
 * Clicking a blank cell plays a sound, registers this cell as the level controller's selected
 * button and opens the input panel below it. The panel is then expected to write the chosen digit
 * back through FlushNum.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第二关表格里的一个格子：Init 传入数字显示该数字，传 -1 为空格。
/// 点空格选中它并弹出输入盘，输入盘回调 FlushNum 把数字写进来（temp_num 为当前填的数字，未填为 -1）。
/// </summary>
public class AddNumbersGuanka2Btn : MonoBehaviour
{
    public RectTransform mRtran;
    public Image mBg;
    public Image mNum;
    public int temp_num = -1;
    //是否是要填的空格
    private bool mdata_is_ques = false;

    public void Init(int num, Color32 color)
    {
        mRtran = gameObject.GetComponent<RectTransform>();
        // The images and the click handler are created only once, so calling Init again to reuse
        // the cell does not duplicate them.
        if (null == mBg)
        {
            mBg = UguiMaker.newImage("mBg", transform, "public", "white0", true);
            mBg.rectTransform.sizeDelta = new Vector2(90, 90);
            mNum = UguiMaker.newImage("mNum", transform, "addnumbers_sprite", "0", false);
            mNum.transform.localPosition = new Vector3(0f, 10f, 0f);
            EventTriggerListener.Get(mBg.gameObject).onClick = OnClkBtn;
        }
        mBg.color = color;
        // Whether the cell is a blank is decided only here. FlushNum does not change it, so a
        // blank that has been filled in can still be clicked.
        mdata_is_ques = -1 == num;
        FlushNum(num);
    }

    public void FlushNum(int num)
    {
        temp_num = num;
        if (-1 == num)
        {
            mNum.enabled = false;
        }
        else
        {
            mNum.enabled = true;
            mNum.sprite = ResManager.GetSprite("addnumbers_sprite", num.ToString());
            mNum.SetNativeSize();
        }
    }

    private void OnClkBtn(GameObject go)
    {
        AddNumbersGuanka2 ctl = AddNumbersCtl.instance.mCtlGuanka2;
        // Clicks are ignored on fixed cells, when the background is hidden, while the guide is
        // playing, and when there is no level controller or input tool.
        if (!mdata_is_ques || !mBg.enabled || null == ctl || ctl.isplaying_guide || null == InputToolCtl.instance)
        {
            return;
        }
        AddNumbersCtl.instance.mSound.PlayShort("select0");
        ctl.mSelectBtn = this;
        Transform scene = InputToolCtl.instance.transform.parent;
        // The cell's world position is converted into the input tool's parent space and moved 50
        // units down, so the panel opens beneath the cell.
        InputToolCtl.Show(scene.InverseTransformPoint(transform.position) + new Vector3(0f, -50f, 0f), SideEnum.down, 0.5f);
    }
}
