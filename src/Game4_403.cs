/*
 * Clicking on an Image places a "quan" marker at the cursor, and clicking an existing marker
 * deletes it. On OK, a ray is cast from the main camera through each marker, and any
 * PolygonCollider2D it crosses counts as a hit and leaves the target pool. Each marker adds one
 * result, and each target left unmarked adds a false.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Game4_403 : MonoBehaviour
{
	private OKBtnCtl                mOK;
	private InputPlane              mInput;
	private bool                    m_clickok = false;
    private GameStatistics mGameStatistics = new GameStatistics();
	private List<ItemTempParam>     mQuan = new List<ItemTempParam> ();

	void Start ()
	{
        mGameStatistics.BeginRecordTime();

		mOK = OKBtnCtl.Create (transform,CommonTrain.gBottomRight + new Vector2(-110,10),CommonTrain.gBottomRight + new Vector2(-110,-180),ClkOK);
		mOK.Show();

		mInput = InputPlane.Create(transform,1,10,InputFlush,InputHide,SideEnum.down);

		transform.Find ("title").GetComponent<TitleSound> ().InvokePlaySound (1);
	}

	void Update () {
		if (m_clickok == true)
			return;

		if (Input.GetMouseButtonDown (0)) {
			ItemTempParam tSelectQuan = null;
			Vector3 tHitPos =  Vector3.zero;
			// Markers are tested before Images, so a click on a marker removes it instead of
			// placing a second one over it.
			CommonTrain.getMouseHitObj<ItemTempParam> (out tSelectQuan, ref tHitPos);
			if (null != tSelectQuan) {
				if (mQuan.Contains (tSelectQuan)) {
					mQuan.Remove (tSelectQuan);
				}
				Destroy (tSelectQuan.gameObject);
			}else{
				Image tImg = null;
				CommonTrain.getMouseHitObj<Image> (out tImg, ref tHitPos);
				if (null != tImg) {
					tSelectQuan = UguiMaker.newImage ("quan",transform, "public_mathf_test_system","quan",true,LoadResourcesEnum.Ab).gameObject.AddComponent<ItemTempParam> ();
					// The collider is sized to the image rect so later clicks can find this marker
					// through getMouseHitObj.
					tSelectQuan.gameObject.AddComponent<BoxCollider> ().size = tSelectQuan.GetComponent<RectTransform> ().sizeDelta;
					tSelectQuan.transform.localPosition = CommonTrain.getMouseLocalPos (transform);
					tSelectQuan.transform.localScale = 1.5f * Vector3.one;
					mQuan.Add (tSelectQuan);
					SoundManager.Get ().PlayShort ("inputnumclick");
				}
			}
		}
	}

    public bool ClkOK()
    {
        Invoke("NextGame", 1.0f);
        m_clickok = true;

        List<PolygonCollider2D> tList = new List<PolygonCollider2D>();
        // This list is the pool of unclaimed targets, and it shrinks as markers claim them.
        tList.AddRange(transform.GetComponentsInChildren<PolygonCollider2D>());

        for (int i = 0; i < mQuan.Count; i++)
        {
            // Despite its name, worldPos holds a screen point. Turning it back into a ray gives
            // the camera ray that passes through the marker.
            Vector3 worldPos = Camera.main.WorldToScreenPoint(mQuan[i].transform.position);
            Ray r = Camera.main.ScreenPointToRay(worldPos);
            RaycastHit2D[] hits = Physics2D.RaycastAll(r.origin, r.direction ); 

            bool tHit = false;
            foreach (var item in hits)
            {
                for (int j = 0; j < tList.Count; j++)
                {
                    if (item.collider.gameObject == tList[j].gameObject)
                    {
                        tHit = true;
                        // A matched target is removed so no other marker can claim it, and j--
                        // revisits the index the removal shifted. A marker over two targets
                        // consumes both but still adds only one true.
                        tList.RemoveAt(j);
                        j--;
                    }
                }
            }
            mGameStatistics.Add(tHit);
        }

        // Unclaimed targets count as misses. For example, three targets with two markers on
        // distinct targets and one marker on blank space give true, true, false, plus one false
        // for the missed target.
        for (int i = 0; i < tList.Count; i++)
        {
            mGameStatistics.Add(false);
        }
        return true;
    }

	public void InputFlush(int number){
	}
	public void InputHide(){
	}


    private void NextGame()
    {
        mGameStatistics.StopRecordTime();
        mGameStatistics.SaveScore();
        ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
    }
}
