/*
 * Runs a single-answer question. A 1 to 10 number pad stays open from the start, and each pick
 * overwrites input/Text. OK records whether that text is "8", closes the pad and loads the next
 * game a second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game5_403 : MonoBehaviour
{
	private GameStatistics mGameStatistics = new GameStatistics();
	private OKBtnCtl mOK;
	private InputPlane mInput;
	
	private bool m_clickok;
	
	void Start()
	{
		mGameStatistics.BeginRecordTime();
		mInput = InputPlane.Create(transform
		                           , 1,10
		                           , InputFlush
		                           , InputHide
		                           , SideEnum.down);
		mInput.Show();
		// The pad stays open for the whole question; ClkOK turns canHide back on before calling
		// Hide.
		mInput.canHide = false;
		mOK = OKBtnCtl.Create(transform
							  , CommonTrain.gBottomRight + new Vector2(-110f, 230f)
		                      , CommonTrain.gBottomRight + new Vector2(-110f, -180f)
		                      , ClkOK);
		mOK.Show();
		transform.Find ("title").GetComponent<TitleSound> ().InvokePlaySound (1f);
	}
	
	public bool ClkOK()
	{
		Invoke("NextGame",1f);
		mInput.canHide = true;
		mInput.Hide ();
		
		// This is a single result, true only for the exact string "8".
		mGameStatistics.Add(transform.Find("input/Text").GetComponent<Text>().text.Equals("8"));
		return true;
	}
	public void InputFlush(int number)
	{
		transform.Find("input/Text").GetComponent<Text>().text = number.ToString();
	}
	public void InputHide()
	{
	}
	private void NextGame()
	{
		this.mGameStatistics.StopRecordTime();
		this.mGameStatistics.SaveScore();
		ChildSceneCtl.Get().PlayNextGame(this.mGameStatistics);
	}
}
