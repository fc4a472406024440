/*
 * Places characters and lets the player drag each one's head onto a labelled station, then scores
 * matches on OK. Start keeps the six children whose indices CommonTrain.GetMutexValue returns and
 * destroys the rest. Each kept child takes one of twelve "floor-room" codes as object name and
 * sign text, a layout position and a collider on its "ren" body. Update turns a press on a body
 * into its head and drags it; on release the head snaps to the station under the pointer, whose
 * name goes into the character's tempStr1, or returns to the body and clears tempStr1. ClkOK
 * compares each character's name with its tempStr1.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class Game4_15 : MonoBehaviour
{
	OKBtnCtl mOK;
	GameStatistics mGameStatistics = new GameStatistics();

	void Start()
	{
		mGameStatistics.BeginRecordTime();

		mOK = OKBtnCtl.Create(transform, CommonTrain.gBottomRight + new Vector2(-110, 10), CommonTrain.gBottomRight + new Vector2(-110, -180), ClkOK);
		mOK.Show();
		transform.Find("title").GetComponent<TitleSound>().InvokePlaySound(1.0f);

		List<int> indexs = CommonTrain.GetMutexValue(0, 5, 3);
		List<string> nums = new List<string>() { "1-1", "1-2", "1-3", "1-4", "2-1", "2-2", "2-3", "2-4", "3-1", "3-2", "3-3", "3-4" };
		nums = CommonTrain.BreakRank(nums);
		List<Vector3> animalPoss = CommonTrain.PosSortByHeight(1400, 3, 0);
		for (int i = 0; i < 6; i++)
		{
			Transform tempAnimal = transform.Find("Animals/Animal" + i);
			if (indexs.Contains(i))
			{
				tempAnimal.gameObject.SetActive(true);
				// mAnimals.Count is the number kept so far, so kept children take nums[0],
				// nums[1], … in order along with the matching layout position.
				tempAnimal.gameObject.name = nums[mAnimals.Count];
				tempAnimal.localPosition = animalPoss[mAnimals.Count] + new Vector3(-850, -250, 0);
				// Turns a name such as "2-3" into "2层3号" on the sign.
				tempAnimal.Find("paizi/Text").GetComponent<Text>().text = tempAnimal.gameObject.name.Replace('-', '层') + "号";

				BoxCollider bc = tempAnimal.Find("ren").gameObject.AddComponent<BoxCollider>();
				Image imgAnimal = tempAnimal.Find("ren").gameObject.GetComponent<Image>();
				bc.size = imgAnimal.rectTransform.sizeDelta;
				// The collider matches the image size, with its center raised by half the height.
				bc.center = new Vector3(0, imgAnimal.rectTransform.sizeDelta.y * 0.5f);

				// An empty tempStr1 marks a character that has not been placed.
				tempAnimal.gameObject.AddComponent<ItemTempParam>().tempStr1 = string.Empty;

				mAnimals.Add(tempAnimal);
			}
			else
				Destroy(tempAnimal.gameObject);
		}
	}

	public bool ClkOK()
	{
		m_update = false;

		for (int i = 0; i < mAnimals.Count; i++)
		{
			// One entry per kept character, correct only if its name equals the station it was
			// dropped on, e.g. "2-3" on station "2-3"; an unplaced one has an empty tempStr1 and
			// counts as an error.
			if (mAnimals[i].gameObject.name.Equals(mAnimals[i].gameObject.GetComponent<ItemTempParam>().tempStr1))
				mGameStatistics.AddCorrect();
			else
				mGameStatistics.AddError();
		}
		mGameStatistics.StopRecordTime();
		mGameStatistics.SaveScore();
		Invoke("NextGame", 2);
		return true;
	}

	void NextGame()
	{
		ChildSceneCtl.Get().PlayNextGame(mGameStatistics);
	}

	List<Transform> mAnimals = new List<Transform>();
	Transform mSelectObj;
	Vector3 mOffset;
	bool m_update = true;

	void Update()
	{
		if (!m_update)
			return;
		if (Input.GetMouseButtonDown(0))
		{
			// Each press starts with nothing selected, and a later hit in the loop replaces an
			// earlier one.
			mSelectObj = null;
			foreach (RaycastHit hit in CommonTrain.getMouseRayHits())
			{
				if (hit.collider.gameObject.name.Equals("ren"))
				{
					hit.collider.gameObject.transform.parent.SetAsLastSibling();
					hit.collider.gameObject.SetActive(false);
					Transform animalHead = hit.transform.parent.Find("head");
					animalHead.gameObject.SetActive(true);
					mSelectObj = animalHead;
					// A zero offset makes the head jump to the pointer on the next drag step.
					mOffset = Vector3.zero;
					SoundManager.Get().PlayShort("select0", 1.0f);
				}
				if (hit.collider.gameObject.name.Equals("head"))
				{
					hit.collider.gameObject.transform.parent.SetAsLastSibling();
					mSelectObj = hit.collider.gameObject.transform;
					// Grabbing a head that is already out keeps the distance between the grab
					// point and its position.
					mOffset = mSelectObj.transform.localPosition - CommonTrain.getMouseLocalPos(mSelectObj.parent);
					SoundManager.Get().PlayShort("select0", 1.0f);
				}
			}
		}
		if (Input.GetMouseButton(0) && null != mSelectObj)
		{
			mSelectObj.localPosition = CommonTrain.getMouseLocalPos(mSelectObj.parent) + mOffset;
		}
		if (Input.GetMouseButtonUp(0) && null != mSelectObj)
		{
			Transform intoStation = null;
			foreach (RaycastHit hit in CommonTrain.getMouseRayHits())
			{
				// The first hit whose name contains "-" is taken as the station.
				if (hit.collider.gameObject.name.Contains("-"))
				{
					intoStation = hit.collider.gameObject.transform;
					break;
				}
			}

			if (null == intoStation)
			{
				mSelectObj.gameObject.SetActive(false);
				mSelectObj.parent.Find("ren").gameObject.SetActive(true);
				mSelectObj.parent.gameObject.GetComponent<ItemTempParam>().tempStr1 = string.Empty;
				SoundManager.Get().PlayShort("move_reset", 1.0f);
			}
			else
			{
				// The station's world position is converted into the character's local space so
				// the head lands on it.
				mSelectObj.localPosition = mSelectObj.parent.worldToLocalMatrix.MultiplyPoint(intoStation.position);
				mSelectObj.parent.gameObject.GetComponent<ItemTempParam>().tempStr1 = intoStation.gameObject.name;
				SoundManager.Get().PlayShort("进去", 1);
			}
			mSelectObj = null;
		}
	}
}
