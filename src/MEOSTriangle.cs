/// <summary>
/// Builds a triangle out of four image pieces and animates it splitting apart and pieces coming
/// back in. init stores both ids, computes a four-position table from them and creates the
/// container that holds the pieces. setbg and setData need that container, so init must run first.
/// setData creates the pieces and a line. randomMOve wobbles the container, slides the line upward
/// and pushes the first four pieces out diagonally with a tilt. addPart reparents a piece into the
/// container and glides it to the center. The background methods switch whether the background or
/// the pieces draw on top.
/// </summary>
public class MEOSTriangle : UnityEngine.MonoBehaviour {
	private System.Collections.Generic.List<UnityEngine.UI.Image> parts;
	private System.Collections.Generic.List<float> angles;
	private float off;

	public MEOSTriangle () {
		parts = new System.Collections.Generic.List<UnityEngine.UI.Image> ();
		// These are candidate tilt angles in degrees; TPartOut reads only entries 0 to 3.
		angles = new System.Collections.Generic.List<float> {
			-30,
			-20,
			-10,
			10,
			20,
			30
		};

		// This is the distance along each axis that getOffPos pushes a piece outward.
		off = 50;
	}

	private void Start () {
	}

	private void Update () {
	}

	public int mID {
		get;
		set;
	}

	public int mCutID {
		get;
		set;
	}

	private UnityEngine.UI.Image line {
		get;
		set;
	}

	private UnityEngine.GameObject partContain {
		get;
		set;
	}

	private System.Collections.Generic.List<UnityEngine.Vector3> listPoss {
		get;
		set;
	}

	private UnityEngine.ParticleSystem mBtn_Effect {
		get;
		set;
	}

	public void init (int _triId, int _cutId) {
		mID = _triId;
		mCutID = _cutId;
		// mID and mCutID are assigned before this call because getPartPoss reads them.
		listPoss = getPartPoss ();
		partContain = UguiMaker.newGameObject ("partContain", transform);
	}

	public void playEffect () {
		// The effect is created on first use at this object's origin and replayed on later calls.
		if (null == mBtn_Effect) {
			mBtn_Effect = ResManager.GetPrefab ("monkeyeyeoffchooseshape_prefab", "effect_star").GetComponent<UnityEngine.ParticleSystem> ();
			UguiMaker.InitGameObj (mBtn_Effect.gameObject, transform, "effect", UnityEngine.Vector3.zero, UnityEngine.Vector3.one);
		}
		mBtn_Effect.Play ();
	}

	private UnityEngine.UI.Image bg {
		get;
		set;
	}

	public void setbg (string bgSprite) {
		bg = UguiMaker.newImage ("bg", transform, "monkeyeyeoffchooseshape_sprite", bgSprite, true, LoadResourcesEnum.Ab);
		// Making the container the last sibling makes the pieces draw above the new background,
		// since UGUI draws later siblings on top.
		partContain.transform.SetAsLastSibling ();
	}

	public void closebg () {
		bg.enabled = false;
	}

	public void changeBg () {
		bg.sprite = ResManager.GetSprite ("monkeyeyeoffchooseshape_sprite", "demo", LoadResourcesEnum.Ab);
		UnityEngine.Color mycolor = bg.color;
		mycolor.a = 1f;
		bg.color = mycolor;
		// This reverses setbg's ordering: the now fully opaque background draws over the pieces.
		bg.transform.SetAsLastSibling ();
	}

	public void setbgAlpha () {
		UnityEngine.Color mycolor = bg.color;
		mycolor.a = .6f;
		bg.color = mycolor;
	}

	public void setData () {
		line = UguiMaker.newImage ("line", transform, "monkeyeyeoffchooseshape_sprite", "gou", true, LoadResourcesEnum.Ab);
		line.transform.localPosition = new UnityEngine.Vector3 (0, 225.95f, 0);
		// The line is made the first sibling so it draws behind everything else on this object.
		line.transform.SetAsFirstSibling ();
		for (int i = 0; i < 4; i++) {
			int index = i + 1;
			// Sprite names combine both ids with a 1-based piece number; for mID 2 and mCutID 3,
			// the pieces use 2_3_1 to 2_3_4.
			UnityEngine.UI.Image part = UguiMaker.newImage ("part_" + i, partContain.transform, "monkeyeyeoffchooseshape_sprite", mID + "_" + mCutID + "_" + index, true, LoadResourcesEnum.Ab);
			parts.Add (part);
		}
	}

	public System.Collections.Generic.List<UnityEngine.UI.Image> GetParts () {
		return parts;
	}

	public void addPart (UnityEngine.UI.Image _part) {
		// Assigning parent keeps the world position, so TAddPart starts from the piece's current
		// place expressed in the container's space.
		_part.transform.parent = partContain.transform;
		StartCoroutine (TAddPart (_part));
	}

	private System.Collections.IEnumerator TAddPart (UnityEngine.UI.Image _part) {
		UnityEngine.Vector3 pos1 = _part.transform.localPosition;
		int index = partContain.transform.childCount - 1;
		UnityEngine.Vector3 pos2 = UnityEngine.Vector3.zero;
		// Rotation is cleared at once, while the position glides to the container's origin in
		// steps of 0.045 (about 23 frames) and then snaps there.
		_part.transform.localEulerAngles = UnityEngine.Vector3.zero;
		for (float t = 0; t < 1f; t += .045f) {
			_part.transform.localPosition = UnityEngine.Vector3.Lerp (pos1, pos2, t);
			yield return new UnityEngine.WaitForSeconds (0.01f);
		}
		_part.transform.localPosition = pos2;
	}

	private System.Collections.Generic.List<UnityEngine.Vector3> getPartPoss () {
		System.Collections.Generic.List<UnityEngine.Vector3> list = new System.Collections.Generic.List<UnityEngine.Vector3> ();
		// mID 1 and mID 2 each have their own table, and any other id uses the third. An mCutID
		// outside 1 to 3 matches no case, so the method returns an empty list.
		if (mID == 1) {
			switch (mCutID) {
			case 1:
				System.Collections.Generic.List<UnityEngine.Vector3> list1 = new System.Collections.Generic.List<UnityEngine.Vector3> ();
				list1.Add (new UnityEngine.Vector3 (-50.9f, 56.8f, 0));
				list1.Add (new UnityEngine.Vector3 (28.5f, 81.3f, 0));
				list1.Add (new UnityEngine.Vector3 (-70, -38.5f, 0));
				list1.Add (new UnityEngine.Vector3 (70, -24, 0));
				list = list1;
				break;
			case 2:
				System.Collections.Generic.List<UnityEngine.Vector3> list2 = new System.Collections.Generic.List<UnityEngine.Vector3> ();
				list2.Add (new UnityEngine.Vector3 (-39.3f, 67.4f, 0));
				list2.Add (new UnityEngine.Vector3 (68.8f, 33f, 0));
				list2.Add (new UnityEngine.Vector3 (-69.6f, -32.8f, 0));
				list2.Add (new UnityEngine.Vector3 (68.6f, -51.7f, 0));
				list = list2;
				break;
			case 3:
				System.Collections.Generic.List<UnityEngine.Vector3> list3 = new System.Collections.Generic.List<UnityEngine.Vector3> ();
				list3.Add (new UnityEngine.Vector3 (-34, 97, 0));
				list3.Add (new UnityEngine.Vector3 (34, 97, 0));
				list3.Add (new UnityEngine.Vector3 (-70, -24, 0));
				list3.Add (new UnityEngine.Vector3 (70, -24, 0));
				list = list3;
				break;
			}
		} else if (mID == 2) {
			switch (mCutID) {
			case 1:
				System.Collections.Generic.List<UnityEngine.Vector3> list1 = new System.Collections.Generic.List<UnityEngine.Vector3> ();
				list1.Add (new UnityEngine.Vector3 (-38.6f, 27.6f, 0));
				list1.Add (new UnityEngine.Vector3 (40.1f, 27.7f, 0));
				list1.Add (new UnityEngine.Vector3 (-69.3f, -38.9f, 0));
				list1.Add (new UnityEngine.Vector3 (69.8f, -41.1f, 0));
				list = list1;
				break;
			case 2:
				System.Collections.Generic.List<UnityEngine.Vector3> list2 = new System.Collections.Generic.List<UnityEngine.Vector3> ();
				list2.Add (new UnityEngine.Vector3 (-47.02f, 31.7f, 0));
				list2.Add (new UnityEngine.Vector3 (13.33f, 33f, 0));
				list2.Add (new UnityEngine.Vector3 (-85.2f, -49f, 0));
				list2.Add (new UnityEngine.Vector3 (53, -18.3f, 0));
				list = list2;
				break;
			case 3:
				System.Collections.Generic.List<UnityEngine.Vector3> list3 = new System.Collections.Generic.List<UnityEngine.Vector3> ();
				list3.Add (new UnityEngine.Vector3 (-67.5f, 34.7f, 0));
				list3.Add (new UnityEngine.Vector3 (35, 75, 0));
				list3.Add (new UnityEngine.Vector3 (-67, -44, 0));
				list3.Add (new UnityEngine.Vector3 (70, -24, 0));
				list = list3;
				break;
			}
		} else {
			switch (mCutID) {
			case 1:
				System.Collections.Generic.List<UnityEngine.Vector3> list1 = new System.Collections.Generic.List<UnityEngine.Vector3> ();
				list1.Add (new UnityEngine.Vector3 (0f, 78.1f, 0));
				list1.Add (new UnityEngine.Vector3 (68f, -5.6f, 0));
				list1.Add (new UnityEngine.Vector3 (-69.1f, -5.9f, 0));
				list1.Add (new UnityEngine.Vector3 (-0.5f, -41.16f, 0));
				list = list1;
				break;
			case 2:
				System.Collections.Generic.List<UnityEngine.Vector3> list2 = new System.Collections.Generic.List<UnityEngine.Vector3> ();
				list2.Add (new UnityEngine.Vector3 (0, 75.1f, 0));
				list2.Add (new UnityEngine.Vector3 (62.7f, -23.6f, 0));
				list2.Add (new UnityEngine.Vector3 (-69.1f, -23.8f, 0));
				list2.Add (new UnityEngine.Vector3 (0, -42.4f, 0));
				list = list2;
				break;
			case 3:
				System.Collections.Generic.List<UnityEngine.Vector3> list3 = new System.Collections.Generic.List<UnityEngine.Vector3> ();
				list3.Add (new UnityEngine.Vector3 (0, 82.19f, 0));
				list3.Add (new UnityEngine.Vector3 (0, -39.3f, 0));
				list3.Add (new UnityEngine.Vector3 (-72.2f, -40.6f, 0));
				list3.Add (new UnityEngine.Vector3 (69.7f, -40.2f, 0));
				list = list3;
				break;
			}
		}
		return list;
	}

	public void randomMOve () {
		StartCoroutine (TRandomMOve ());
	}

	private System.Collections.IEnumerator TRandomMOve () {
		for (float t = 0; t < 1f; t += .1f) {
			// This rocks the container by up to 2.5 degrees. At t = 0.1 the sine argument is 30 ×
			// 0.628318548 × 0.1 ≈ 1.885, giving about 2.38 degrees.
			partContain.transform.localEulerAngles = new UnityEngine.Vector3 (0, 0, UnityEngine.Mathf.Sin (30.0f * 0.628318548f * t) * 2.5f);
			yield return new UnityEngine.WaitForSeconds (0.01f);
		}
		// Once the wobble ends, the line and the four pieces animate at the same time, each in its
		// own coroutine.
		partContain.transform.localEulerAngles = UnityEngine.Vector3.zero;
		StartCoroutine (TLineOut ());

		// The list returned by Common.BreakRank replaces angles, and its entries 0 to 3 become the
		// pieces' final tilts.
		angles = Common.BreakRank (angles);
		for (int i = 0; i < 4; i++) {
			int index = i + 1;
			// This takes the container's first four children in sibling order, so at least four
			// must exist. Pieces added later by addPart come after them and do not move.
			UnityEngine.UI.Image part = partContain.transform.GetChild (i).gameObject.GetComponent<UnityEngine.UI.Image> ();
			StartCoroutine (TPartOut (part, i));
		}
	}

	private System.Collections.IEnumerator TPartOut (UnityEngine.UI.Image part, int _index) {
		UnityEngine.Vector3 pos1 = part.transform.localPosition;
		// Each piece moves 50 units on both axes along its own diagonal and rotates from zero to
		// its angle in steps of 0.2. For example, index 1 with angle 20 ends up shifted (+50, +50)
		// and tilted 20 degrees.
		UnityEngine.Vector3 pos2 = pos1 + getOffPos (_index);
		UnityEngine.Vector3 angle1 = UnityEngine.Vector3.zero;
		UnityEngine.Vector3 angle2 = new UnityEngine.Vector3 (0, 0, angles [_index]);
		for (float t = 0; t < 1f; t += .2f) {
			part.transform.localEulerAngles = UnityEngine.Vector3.Lerp (angle1, angle2, t);
			part.transform.localPosition = UnityEngine.Vector3.Lerp (pos1, pos2, t);
			yield return new UnityEngine.WaitForSeconds (0.01f);
		}
		part.transform.localEulerAngles = angle2;
		part.transform.localPosition = pos2;
	}

	private UnityEngine.Vector3 getOffPos (int _index) {
		UnityEngine.Vector3 outPos = UnityEngine.Vector3.zero;
		// Index 0 goes up-left, 1 up-right, 2 down-left and 3 down-right; any other index gets no
		// offset.
		if (_index == 0) {
			outPos = new UnityEngine.Vector3 (-off, off, 0);
		} else if (_index == 1) {
			outPos = new UnityEngine.Vector3 (off, off, 0);
		} else if (_index == 2) {
			outPos = new UnityEngine.Vector3 (-off, -off, 0);
		} else if (_index == 3) {
			outPos = new UnityEngine.Vector3 (off, -off, 0);
		}
		return outPos;
	}

	private System.Collections.IEnumerator TLineOut () {
		UnityEngine.Vector3 pos1 = line.transform.localPosition;
		// The line rises from its current height, which is 225.95 after setData, to 430.30 over
		// about ten steps.
		UnityEngine.Vector3 pos2 = new UnityEngine.Vector3 (0, 430.30f, 0);
		for (float t = 0; t < 1f; t += .1f) {
			line.transform.localPosition = UnityEngine.Vector3.Lerp (pos1, pos2, t);
			yield return new UnityEngine.WaitForSeconds (0.01f);
		}
		line.transform.localPosition = pos2;
	}
}
