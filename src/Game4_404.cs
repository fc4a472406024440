/*
 * Labelled DragItems are dragged onto Text slots. A drop hides the item's image and first child
 * and writes the item's object name into the slot, and picking it up again resets the slot to "?".
 * On OK, every Text under "Image" adds one result, which is correct when its text equals its
 * parent's object name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game4_404 : MonoBehaviour
{
	private OKBtnCtl                mOK;
	private Text   			        mText;
	private DragItem                mSelect;
	private Vector3                 mOffset;
	private Transform 	 	        mLayout;
	private bool                    m_clickok = false;
    private GameStatistics mGameStatistics = new GameStatistics();

	void Start ()
	{
        mGameStatistics.BeginRecordTime();

		mOK = OKBtnCtl.Create (transform,CommonTrain.gBottomRight + new Vector2(-110,10),CommonTrain.gBottomRight + new Vector2(-110,-180),ClkOK);
		mOK.Show();

		transform.Find ("title").GetComponent<TitleSound> ().InvokePlaySound (1);

		// The layout's x is half the screen width minus 110, which puts it near the right edge.
		transform.Find ("layout").localPosition = new Vector3(CommonTrain.gWidth*.5f-110,-70);
		mLayout = transform.Find ("layout");
	}

	void Update ()
	{
		if(m_clickok == true)
			return;

		if(Input.GetMouseButtonDown(0)){
			CommonTrain.getMouseHitObj<DragItem>(out mSelect,ref mOffset);
			if(null != mSelect){
				// The parent is a Text only while the item sits in a slot, so lifting it from a
				// slot clears that answer to "?".
				Text txt = mSelect.transform.parent.GetComponent<Text>();
				if(null != txt){
					txt.text = "?";
				}
				mSelect.transform.SetParent(mLayout);
				// The visuals hidden on drop are restored while the item is dragged.
				mSelect.imgMain.enabled = true;
				mSelect.transform.GetChild(0).gameObject.SetActive(true);
				mSelect.transform.SetAsLastSibling();

				SoundManager.Get().PlayShort("select0");
			}
		}

		if(Input.GetMouseButton(0) && null != mSelect){
			// No grab offset is applied here, so the item's centre follows the cursor.
			mSelect.transform.localPosition =  CommonTrain.getMouseLocalPos(mLayout);
		}

		if(Input.GetMouseButtonUp(0) && null != mSelect){
			Text tText;
			CommonTrain.getMouseHitObj<Text>(out tText,ref mOffset);
			if(null != tText){
				// The slot's current occupant is evicted with its visuals restored, so each slot
				// shows one answer.
				if(0 < tText.transform.childCount){
					DragItem tDragItem = tText.transform.GetChild(0).GetComponent<DragItem>();
					tDragItem.transform.SetParent(mLayout);
					tDragItem.imgMain.enabled = true;
					tDragItem.transform.GetChild(0).gameObject.SetActive(true);
					tDragItem.ResetPos(40);
				}
				mSelect.transform.SetParent(tText.transform);
				mSelect.transform.localPosition = Vector3.zero;
				mSelect.imgMain.enabled = false;
				mSelect.transform.GetChild(0).gameObject.SetActive(false);
				// The slot now shows the item's name, and ClkOK compares this text.
				tText.text = mSelect.gameObject.name;
				SoundManager.Get().PlayShort("进去");
			}else{
				mSelect.ResetPos(40);
			}
			mSelect = null;
		}
	}

    public bool ClkOK()
    {
        Invoke("NextGame", 1.0f);
        m_clickok = true;

        Transform tSelect = transform.Find("Image");
        Text[] tTextArr = tSelect.GetComponentsInChildren<Text>();
        foreach (var item in tTextArr)
        {
			// A slot still showing "?" fails unless its parent happens to be named "?".
			mGameStatistics.Add(item.text.Equals(item.transform.parent.gameObject.name));
        }
        return true;
    }

    private void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
