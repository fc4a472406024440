/*
 * Gives one UI food item a per-name BoxCollider on layer 11, grows it into view, and then reports
 * FoodInitFinish to LearnMiddleCtrl's LMthrCtrl. FoodEaten fades and shrinks the item at an eat
 * point. BackPosCtrl returns it, full size and opaque, to the local position recorded in OnEnable.
 * initOver marks the end of the grow-in.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class LFood : MonoBehaviour
{
	private BoxCollider bc { get; set; }
	private Vector3 initPos { get; set; }
	private UnityEngine.UI.Image img { get; set; }

	[HideInInspector]
	public bool initOver;

	/// <summary>
	/// initPos is re-read on every enable, so BackPos treats wherever the item sits at that moment
	/// as home. img must be set before FoodEaten or BackPos runs.
	/// </summary>
	private void OnEnable()
    {
		initPos = this.transform.localPosition;
		img = this.GetComponent<UnityEngine.UI.Image>();
	}

	public void Init(bool _ismid=false)
	{
		initOver = false;
		this.InitFood (_ismid);
	}

	/// <summary>
	/// An unlisted name gets no collider and leaves bc unset. Unlike LAnimal, this renames the food
	/// object itself to middle.
	/// </summary>
	private void InitFood(bool _mid=false)
    {
		switch (this.name) {
		case "bread":
			{
				bc = this.gameObject.AddComponent<BoxCollider> ();
				bc.center = Vector3.zero;
				bc.size = new Vector3 (150f, 100f, 0);
			}
			break;
		case "cheese":
			{
				bc = this.gameObject.AddComponent<BoxCollider> ();
				bc.center = Vector3.zero;
				bc.size = new Vector3 (100f, 100f, 0);
			}
			break;
		case "Hamburger":
			{
				bc = this.gameObject.AddComponent<BoxCollider> ();
				bc.center = new Vector3 (-15f, 0f, 0);
				bc.size = new Vector3 (150f, 150f, 0);
			}
			break;
		case "pizza":
			{
				bc = this.gameObject.AddComponent<BoxCollider> ();
				bc.center = Vector3.zero;
				bc.size = new Vector3 (100f, 100f, 0);
			}
			break;
		default:
			break;
		}
		this.gameObject.layer = 11;
		if (_mid) {
			this.name = "middle";
		}
		StartCoroutine (ScaleFood ());
	}

	/// <summary>
	/// Grows the item from zero in 13 sine-eased steps to about 0.995, then sets initOver and
	/// reports.
	/// </summary>
	IEnumerator ScaleFood()
	{
		yield return new WaitForSeconds (0.1f);

		float p = 0;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		for (float i = 0f; i <= 1; i += 0.08f) {
			p = Mathf.Sin (Mathf.PI / 2*i);
			this.transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, p);
			yield return wf;
		}

		initOver = true;
		LearnMiddleCtrl.gInstanse.LMthrCtrl.FoodInitFinish ();
	}

	public void FoodEaten(Transform _eat)
	{
		StartCoroutine (ScaleFoodToLow (_eat));
	}

	/// <summary>
	/// After 0.1 s, places the item at the eat point. Over 13 steps it then sets alpha to 1 - p and
	/// lerps scale from one toward zero. Both Lerp ends are eatpos raised by 70, so the item holds
	/// at that point while it fades. The final line forces scale 0, because the last step stops at
	/// p ≈ 0.995.
	/// </summary>
	IEnumerator ScaleFoodToLow(Transform _eat)
	{
		yield return new WaitForSeconds (0.1f);

		float p = 0;
		// The eat point is converted into the parent's space, which is the space of localPosition.
		Vector3 eatpos = this.transform.parent != null ? this.transform.parent.InverseTransformPoint (_eat.position) : _eat.position;
		this.transform.localPosition = eatpos;
		Vector3 eatInit = eatpos;
		eatInit.y += 70;
		Vector3 eatTar = eatInit;
		WaitForSeconds wf = new WaitForSeconds (0.01f);
		Color tc = img.color;
		for (float i = 0f; i <= 1; i += 0.08f) {
			p = Mathf.Sin (Mathf.PI / 2 * i);
			tc.a = 1 - p;
			img.color = tc;
			this.transform.localScale = Vector3.Lerp (Vector3.one, Vector3.zero, p);
			this.transform.localPosition = Vector3.Lerp (eatInit, eatTar, p);
			yield return wf;
		}
		this.transform.localScale = Vector3.zero;
	}

	public void BackPosCtrl(Transform _eat=null,bool _eaten = false)
	{
		StartCoroutine (BackPos (_eat,_eaten));
	}

	/// <summary>
	/// With eaten set, the reset waits 1 s first. The collider stays off until the item is home.
	/// Scale and color are reset, so a faded item reappears whole.
	/// </summary>
	IEnumerator BackPos(Transform _eat = null,bool eaten = false)
    {
		if (eaten)
		{
			yield return new WaitForSeconds (1f);
		}
		bc.enabled = false;
        Vector3 target = initPos;
        Vector3 current = this.transform.localPosition;
        if(_eat != null)
        {
            current = this.transform.parent != null ? this.transform.parent.InverseTransformPoint(_eat.position) : _eat.position;
        }
        this.transform.localPosition= current;
        this.transform.localScale = Vector3.one;
        img.color = new Color32(255,255,255,255);

        // dir is a unit vector or zero. From 40 away, the item steps to 25, then 10, then snaps
        // home.
        Vector3 dir = Vector3.Normalize(target - current);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        // Moves 15 units per step and snaps to initPos once it is at most one step away. A start
        // already at home yields a zero direction and snaps at once.
        float speed = 15f;

        while (true)
        {
            if(Vector3.Distance(current,target) <= speed * dir.magnitude)
            {
                this.transform.localPosition = target;
                break;
            }
            else
            {
                current += dir * speed;
                this.transform.localPosition = current;
            }
            yield return wf;
        }
		bc.enabled = true;
	}
}
