/*
 * Runs the first stage of a square-recognition lesson as a chain of coroutines. Start shows the
 * background and square, plays narration, then flashes each of the four edges in turn while a
 * number sound plays, and finally slides a pointing hand onto the square and loops a tap
 * animation. Each click on the square fades it out while an object image fades in, then shrinks
 * that object into the next slot of a bottom-left row. m_progress picks the object and narration
 * and counts clicks; after the third it adds a star and starts stage 2.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class KnowTheSquareGuanka1 :MonoBehaviour {
    private RawImage mBg;
    private RawImage mSquare;
    private HandCtl mHand;
    /// <summary>
    /// Indexes the three-element arrays in TCreateQizi, so it must be 0 to 2 when that coroutine
    /// starts; it reaches 3 only after the last object, which ends the stage.
    /// </summary>
    private int m_progress = 0;

    /// <summary>
    /// Objects already placed in the bottom-left row; its count sets the next slot's x position.
    /// </summary>
    private List<RawImage> mLeftBottom = new List<RawImage>();
	/// <summary>
	/// Same colour as cSquare1 but fully transparent, used to fade the square out and back in.
	/// </summary>
	private Color32 cSquare0 = new Color32(129, 255, 203, 0);
	private Color32 cSquare1 = new Color32(129, 255, 203, 255);

    private void Start() {
		StartCoroutine ("TShowSquare");
	}

	private void ClkSquare(){
        // Blocks clicks while an object sequence runs; TCreateQizi re-enables the target only
        // after the square fades back in.
        if (!mSquare.raycastTarget) return;
        mSquare.raycastTarget = false;
        mHand.gameObject.SetActive(false);
		// Stops the looping TShowHandClk before the object sequence starts.
		StopAllCoroutines ();
        StartCoroutine(TCreateQizi());
		KnowTheSquareCtl.Get().mSound.PlayShort("按钮2", 1f);
	}

	private IEnumerator TShowSquare(){
        mBg = UguiMaker.newRawImage("mBg", transform, "knowthesquare_texture", "bg0");
        mSquare = UguiMaker.newRawImage("mSquare",transform, "knowthesquare_texture", "guanka1_0");
        mSquare.transform.localPosition = new Vector3(0,94,0);
        mSquare.color = cSquare1;
        mSquare.transform.localScale = 0.8f * Vector3.one;
		yield return new WaitForSeconds (2f);
		KnowTheSquareCtl.Get ().PlayKbao (new string[]{ "greet", "read", "greet", "read", "wait" });
		KnowTheSquareCtl.Get().mSound.PlayTipDefaultAb("这是正方形", 1f,false);
        yield return new WaitForSeconds(2f);
        KnowTheSquareCtl.Get().mSound.PlayTipDefaultAb("它正正方方的，它有4条边，4条边都一样长", 1f,false);
        yield return new WaitForSeconds(5.5f);
        // Each edge is a 401 by 12 bar offset 200.5 from the square's centre, parented to mSquare
        // so it follows its position and 0.8 scale; all start invisible.
        Image[] bian = new Image[4];
        for (int i = 0; i < bian.Length; i++) {
            bian[i] = UguiMaker.newImage("bian" + i, mSquare.transform, "public", "white");          
            switch (i) {
                case 0:
                    bian[i].rectTransform.sizeDelta = new Vector2(12f, 401f);
                    bian[i].rectTransform.anchoredPosition = new Vector2(-200.5f, 0f);
                    break;
                case 1:
                    bian[i].rectTransform.sizeDelta = new Vector2(401f, 12f);
                    bian[i].rectTransform.anchoredPosition = new Vector2(0,200.5f);
                    break;
                case 2:
                    bian[i].rectTransform.sizeDelta = new Vector2(12f, 401f);
                    bian[i].rectTransform.anchoredPosition = new Vector2(200.5f, 0f);
                    break;
                case 3:
                    bian[i].rectTransform.sizeDelta = new Vector2(401f,12f);
                    bian[i].rectTransform.anchoredPosition = new Vector2(0, -200.5f);
                    break;
            }
            bian[i].color = Color.clear;
        }

		Color c0 = new Color (1,0,0,0);
		Color c1 = new Color (1,0,0,1);
        for (int k = 0; k < bian.Length; k++) {
            KnowTheSquareCtl.Get().mSound.PlayTip("number_sound",(1+k).ToString(), 1f,false);
            // j grows by half the frame time, so each edge animates for about 2 seconds, and
            // |sin(2πj)| over j in [0,1) rises and falls twice, giving two red blinks.
            for (float j = 0f; j < 1f; j += Time.deltaTime * 0.5f){
    			bian[k].color = Color.Lerp(c0, c1, Mathf.Abs(Mathf.Sin(Mathf.PI * 2f * j)));
           		yield return new WaitForEndOfFrame();
    		}
			// Leaves the edge hidden before the next one starts.
			bian[k].color = c0;
           	yield return new WaitForSeconds(0.5f);
        }
     
        Button btn = mSquare.gameObject.AddComponent<Button>();
        btn.onClick.AddListener(ClkSquare);
        mHand = HandCtl.Create(transform);
		KnowTheSquareCtl.Get().mSound.PlayShort("素材出现通用音效");
		// Slides the hand over about one second from screen-height × -0.5 to 50 units below the
		// square.
		for (float i = 0f; i < 1f; i += Time.deltaTime) {
			mHand.transform.localPosition = Vector3.Lerp (new Vector3 (0f, Common.gHeight * -0.5f, 0f), mSquare.transform.localPosition + new Vector3 (0, -50f, 0), i);
			yield return new WaitForEndOfFrame ();
		}
		StartCoroutine ("TShowHandClk");
	}

    private IEnumerator TShowHandClk(){
        mHand.transform.localPosition = mSquare.transform.localPosition;
        while (true) {
            mHand.Down();
            yield return new WaitForSeconds(0.3f);
            mHand.Up();
            yield return new WaitForSeconds(0.3f);
        }
	}

	private IEnumerator TCreateQizi(){
        RawImage thing = UguiMaker.newRawImage("thing", transform,"knowthesquare_texture", new string[]{ "thing4", "thing8", "thing7" }[m_progress]);
		Color c0 = new Color (1, 1, 1, 0);
        // Every offset is zero, so the object appears on the square's centre.
        thing.transform.localPosition = this.mSquare.transform.localPosition + new Vector3[]{ new Vector3(0, 0, 0), Vector3.zero, Vector3.zero }[m_progress];
        thing.color = c0;
        thing.transform.localScale = 1.5f * Vector3.one;

		string[] sound_name = new string[]{"手帕像正方形", "方方的饼干像正方形", "方方的钟表像正方形"};
		KnowTheSquareCtl.Get ().mSound.PlayTipDefaultAb(sound_name[m_progress],1);
		KnowTheSquareCtl.Get ().PlayKbao (new string[]{ "greet","wait" });
		// i grows by twice the frame time, so the crossfade takes about half a second.
		for (float i = 0f; i < 1f; i += Time.deltaTime * 2f) {
			mSquare.color = Color.Lerp(cSquare1, cSquare0,i );
            thing.color = Color.Lerp(c0, Color.white, i);
			yield return new WaitForEndOfFrame ();
		}
		mSquare.color = cSquare0;
        thing.color = Color.white;
		yield return new WaitForSeconds (1f);

		KnowTheSquareCtl.Get().mSound.PlayShort("素材出现通用音效");
        // Makes the image's longer side 100 units; a 200 by 400 image gets scale 0.25.
        Vector3 endScale = Vector3.one * (thing.rectTransform.sizeDelta.x < thing.rectTransform.sizeDelta.y ? 100f / thing.rectTransform.sizeDelta.y : 100f / thing.rectTransform.sizeDelta.x);
        Vector3 begPos = thing.transform.localPosition;
        // Slots sit 110 units apart: x = -274, -164, -54 for the first, second and third objects.
        Vector3 endPos = new Vector3(-274 + mLeftBottom.Count * 110, -193, 0);
        mLeftBottom.Add(thing);
		for (float i = 0f; i < 1f; i += Time.deltaTime) {
            // sin(πi/2) eases out, moving fast at first and slowing into the slot.
            float p = Mathf.Sin(Mathf.PI * 0.5f * i);
            thing.transform.localPosition = Vector3.Lerp(begPos, endPos, p);
            thing.transform.localScale = Vector3.Lerp(Vector3.one * 1.5f, endScale, p);
			yield return new WaitForEndOfFrame ();
		}
        thing.transform.localPosition = endPos;
        thing.transform.localScale = endScale;

        m_progress++;
        switch (m_progress) {
            case 1:
            case 2:
            yield return new WaitForSeconds(0.5f);
		    // Lerp clamps i at 1, so the square reaches full colour after 0.5 s and holds it until
		    // the loop ends at 0.75 s.
		    for (float i = 0f; i < 1.5f; i += Time.deltaTime * 2f) {
			    mSquare.color = Color.Lerp(cSquare0, cSquare1,i );
			    yield return new WaitForEndOfFrame ();
            }
            mSquare.color = cSquare1;
            // Re-arms the click, shows the hand again and restarts its tap loop for the next
            // object.
            mSquare.raycastTarget = true;
            mHand.gameObject.SetActive(true);
            StartCoroutine("TShowHandClk");
            break;
        default:
            TopTitleCtl.instance.AddStar();
            yield return new WaitForSeconds(0.5f);
		    KnowTheSquareCtl.Get().StartGuanka(2);
            break;
        }
	}
}
