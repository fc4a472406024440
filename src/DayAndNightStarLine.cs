/*
 * A tappable line segment between stars: Init builds a sliced image with a button, and a tap
 * clears mTempKey, hides the segment and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DayAndNightStarLine : MonoBehaviour {

    public static DayAndNightStarLine gSelect;
    public RectTransform mRtran;
    public Image mStar;

    public string mTempKey;

	public void Init () {
        mRtran = gameObject.GetComponent<RectTransform>();
        // A bottom-center pivot makes height changes and rotation extend the line from its bottom
        // end.
        mRtran.pivot = new Vector2(0.5f,0);
        mStar = gameObject.AddComponent<Image>();
        mStar.type = Image.Type.Sliced;
        mStar.sprite = ResManager.GetSprite("dayandnight_sprite", "star_line");

        var btn = mStar.gameObject.AddComponent <Button>();
        btn.onClick.AddListener(OnClk);
        btn.transition = Selectable.Transition.None;
    }

    public void OnClk() {
        mTempKey = string.Empty;
        gameObject.SetActive(false);
        DayAndNightCtl.instance.mSound.PlayShort("同步硝化反硝化1");
    }
}
