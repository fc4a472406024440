/// <summary>
/// Builds one selectable card with a background, a 3×2 grid of cells (three of them visible), a
/// connection point on one side and a collider, then scales it. The other methods recolor, hide or
/// show those pieces, report the point's position in parent space, and slide the card into place.
/// setData must run first, because it creates every image the other methods touch.
/// </summary>
public class MEOSRect : UnityEngine.MonoBehaviour {
	public UnityEngine.UI.Image mCurrLine;
	public System.Collections.Generic.List<int> mMarkList = new System.Collections.Generic.List<int>();

	private System.Collections.Generic.List<UnityEngine.UI.Image> parts = new System.Collections.Generic.List<UnityEngine.UI.Image>();

	public static MEOSRect gSelect {
		get;
		set;
	}

	public int mPart {
		get;
		set;
	}

	public UnityEngine.Vector3 mLineStartPos {
		get;
		set;
	}
	private void Start () {
	}

	private void Update () {
	}

	private UnityEngine.UI.RawImage bg {
		get;
		set;
	}

	private UnityEngine.UI.Image mPoint {
		get;
		set;
	}

	public void setData (System.Collections.Generic.List<int> _indexs, int _part, float _scale) {
		mPart = _part;
		if (_part == 1) {
			// Part 1 keeps the first three indices and any other part keeps entries 3 to 5, so
			// _indexs needs at least six items. Entries are appended, so a second call adds three
			// more.
			mMarkList.Add (_indexs [0]);
			mMarkList.Add (_indexs [1]);
			mMarkList.Add (_indexs [2]);
		} else {
			mMarkList.Add (_indexs [3]);
			mMarkList.Add (_indexs [4]);
			mMarkList.Add (_indexs [5]);
		}
		bg = UguiMaker.newRawImage ("bg", transform, "monkeyeyeoffchooseshape_texture", "rectbg", true);
		UnityEngine.Vector3 pos = new UnityEngine.Vector3 (-99f, 51f, 0);
		for (int i = 0; i < 6; i++) {
			UnityEngine.UI.Image part = UguiMaker.newImage ("part_" + i, transform, "monkeyeyeoffchooseshape_sprite", "rect", true, LoadResourcesEnum.Ab);
			// Cells sit 99 units apart, starting at the top-left. For example, i = 4 is column 1,
			// row 1, so it lands at (-99 + 99, 51 - 99) = (0, -48).
			part.transform.localPosition = pos + new UnityEngine.Vector3 (i % 3 * 99, -(i / 3) * 99, 0);
			// Unmarked cells are created but disabled, so showAllPart can reveal them later.
			if (mMarkList.IndexOf (i) < 0) {
				part.enabled = false;
			}
			parts.Add (part);
		}
		mScale = _scale;
		mPoint = UguiMaker.newImage ("point", transform, "monkeyeyeoffchooseshape_sprite", "point", true, LoadResourcesEnum.Ab);
		// Part 1 puts the point on the right and other parts on the left; getLinePos mirrors this
		// choice.
		if (mPart == 1) {
			mPoint.transform.localPosition = new UnityEngine.Vector3 (180, 0, 0);
		} else {
			mPoint.transform.localPosition = new UnityEngine.Vector3 (-180, 0, 0);
		}
		UnityEngine.BoxCollider2D boxCollider2D = gameObject.AddComponent<UnityEngine.BoxCollider2D> ();
		boxCollider2D.size = new UnityEngine.Vector2 (400, 200);
		transform.localScale = UnityEngine.Vector3.one * mScale;
	}

	private float mScale {
		get;
		set;
	}

	public UnityEngine.Vector3 getLinePos () {
		UnityEngine.Vector3 linePos = UnityEngine.Vector3.zero;
		if (mPart == 1) {
			// The ±180 offset is multiplied by mScale because localPosition is in parent space;
			// with a scale of 0.5 the result lies 90 units from the card.
			linePos = transform.localPosition + new UnityEngine.Vector3 (180 * mScale, 0, 0);
		} else {
			linePos = transform.localPosition + new UnityEngine.Vector3 (-180 * mScale, 0, 0);
		}
		return linePos;
	}

	public void setOverBgColor () {
		UnityEngine.Color cc = new UnityEngine.Color (154f / 255f, 214f / 255f, 196f / 255f, 1);
		bg.color = cc;
	}

	public void setOutBgColor () {
		UnityEngine.Color cc = new UnityEngine.Color (1, 1, 1, 1);
		bg.color = cc;
	}

	public void closebg () {
		// This also hides the point, whereas showbg re-enables only the background.
		bg.enabled = false;
		mPoint.enabled = false;
	}

	public void showbg () {
		bg.enabled = true;
	}

	public void showAllPart () {
		showbg ();
		for (int i = 0; i < 6; i++) {
			UnityEngine.UI.Image part = parts [i];
			part.enabled = true;
		}
	}

	public void moveIn (UnityEngine.Vector3 pos1, UnityEngine.Vector3 pos2) {
		StartCoroutine (TMoveIn (pos1, pos2));
	}

	private System.Collections.IEnumerator TMoveIn (UnityEngine.Vector3 pos1, UnityEngine.Vector3 pos2) {
		// t advances by 0.1 about every 0.01 s and never reaches 1 inside the loop, so the line
		// after the loop snaps to pos2.
		for (float t = 0; t < 1f; t += .1f) {
			transform.localPosition = UnityEngine.Vector3.Lerp (pos1, pos2, t);
			yield return new UnityEngine.WaitForSeconds (0.01f);
		}
		transform.localPosition = pos2;
	}
}
