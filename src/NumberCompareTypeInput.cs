/*
 * A pop-up list of comparison symbols offered to the player. setData rebuilds the list on every
 * call by destroying the previous container, and it shows each type except the one passed in.
 * Every listed symbol gets its own collider and slides into place. The background grows with the
 * number of items listed, and close hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class NumberCompareTypeInput : MonoBehaviour
{
	private List<string> types;

	public NumberCompareTypeInput ()
	{
		  
		List<string> list = new List<string> ();
		list.Add ("dayu");
		list.Add ("dengyu");
		list.Add ("xiaoyu");
		types = list;
	}
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void init ()
	{
	}

	Image bg{ get; set; }

	GameObject contain { get; set; }

	/// <summary>
	/// With _currType null, all three types appear and the background sits at -105. When _currType
	/// is one of the types, two appear and the background sits at -88.
	/// </summary>
	public void  setData (string _currType)
	{
		if( null != contain ){
			GameObject.Destroy(contain);
		}
		contain = UguiMaker.newGameObject ("contain", transform);
		  
		bg = UguiMaker.newImage ("bg", contain.transform, "numbercompare_sprite", "typeListbg");  
		bg.type = Image.Type.Sliced;
		Vector3 offsetPos = new Vector3 (0, -105, 0);
		if (_currType != null) {
			offsetPos = new Vector3 (0, -88, 0);
		}
		bg.transform.localPosition = offsetPos;
		Vector2 size = new Vector2 (83, 83);
		gameObject.active = true;
		int k = 0;
		Vector3 startPos = new Vector3 (0, -70, 0);
		for (int i=0; i<types.Count; i++) {
			string _type = types [i];
			if (_currType != _type) {
				Image typeImage = UguiMaker.newImage (_type, contain.transform, "numbercompare_sprite", _type);  
				typeImage.transform.localScale = Vector3.one * 0.4f;
				BoxCollider2D box = typeImage.gameObject.AddComponent<BoxCollider2D> ();
				box.size = new Vector2 (200, 150);

				// Item k slides from (0,-70) down by 70k units; for example, k=2 ends at (0,-210).
				Vector3 pos = startPos + new Vector3 (0, -k * 70, 0);

				typeImage.transform.localPosition = startPos;
				StartCoroutine (TShowItem (typeImage, pos));


				// The background height is 83 plus 100 for each item after the first, so three
				// items give 283.
				bg.rectTransform.sizeDelta = size + new Vector2 (0, (k * 100));
				k++;
			}
		}
	}

	public void close ()
	{
		gameObject.active = false;
	}

	IEnumerator TShowItem (Image typeImage, Vector3 pos)
	{
		Vector3 pos1 = typeImage.transform.localPosition;

		for (float j=0; j<1f; j+=0.1f) {
		
			typeImage.transform.localPosition = Vector3.Lerp (pos1, pos, j);
			yield return new WaitForSeconds (0.01f);
		}
		typeImage.transform.localPosition = pos;
	}

}
