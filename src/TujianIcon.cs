/*
 * Sets up one icon from a config_tujian record. It stores the controller and data, sends clicks to
 * the controller's IconClick, and shows the record's name.
 */
using UnityEngine;
using UnityEngine.UI;


public class TujianIcon : MonoBehaviour
{

    public int nID;
    public config_tujian mData;
    private Button btn;
    public Image img;
    public Text txt;
    private TujianCtrl mTujianCtrl;

    public void InitAwake(TujianCtrl _mctrl,config_tujian _data)
    {
        mTujianCtrl = _mctrl;
        mData = _data;
        btn = transform.GetComponent<Button>();
        EventTriggerListener.Get(gameObject).onClick = mTujianCtrl.IconClick;
        img = transform.GetComponent<Image>();
        // Needs a direct child named Text; otherwise Find returns null and this call throws.
        txt = transform.Find("Text").GetComponent<Text>();
        txt.text = mData.m_strName;
    }
}
