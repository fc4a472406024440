/*
 * Runs a fish-counting round in an aquarium game: two tanks are filled with fish, and the player
 * presses green when the counts match or red when they differ. Init animates a background in on
 * its first call, then TInit builds the tanks and buttons; later calls go straight to TInit.
 * Update raycasts clicks onto the buttons and scores the answer from the live fish counts. After
 * the first correct answer, every AABox rearranges its fish and clicks resume once ChangeFinish
 * sees every AAFish stopped. After a later correct answer, control returns through
 * CallBackFinish3.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AmazingAquariumLevel3 : MonoBehaviour
{
	public void Init()
	{
		// A null bg marks the first entry, so the background is built and slid in only once and
		// reused afterwards.
		if (this.bg == null)
		{
			this.bg = UguiMaker.newRawImage("bg3", base.transform, "amazingaquarium_texture", "bg3", true);
			// The background starts 800 units above its final spot; BgRotateUp slides it down to
			// the origin.
			UguiMaker.InitGameObj(this.bg.gameObject, base.transform, "bg3", new Vector3(0f, 800f, 0f), Vector3.zero);
			this.bg.rectTransform.sizeDelta = new Vector2(1423f, 965f);
			this.bg.raycastTarget = false;
			base.StartCoroutine(this.BgRotateUp());
		}
		else
		{
			base.StartCoroutine(this.TInit());
		}
	}

	private IEnumerator BgRotateUp()
	{
		yield return new WaitForSeconds(0.1f);
		this.bg.rectTransform.localScale = Vector3.one;
		float p = 0f;
		Vector3 init = this.bg.rectTransform.localPosition;
		Vector3 tar = Vector3.zero;
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		// i climbs in 0.04 steps and p follows a quarter sine, so the slide starts fast and slows
		// near the target; at i = 0.5, p is about 0.71 of the way.
		for (float i = 0f; i <= 1f; i += 0.04f)
		{
			p = Mathf.Sin(1.5707964f * i);
			this.bg.rectTransform.localPosition = Vector3.Lerp(init, tar, p);
			yield return wf;
		}
		// The previous level's object is destroyed only once the slide has finished.
		AmazingAquariumLevel2 aa = AmazingAquariumCtrl.gInstanse.AA2;
		if (aa != null)
		{
			UnityEngine.Object.Destroy(aa.gameObject);
		}
		base.StartCoroutine(this.TInit());
		yield break;
	}

	private IEnumerator TInit()
	{
		yield return new WaitForSeconds(0.1f);
		Vector3 initPos = new Vector3(-1000f, 30f, 0f);
		this.solidPar = UguiMaker.newGameObject("allPar", base.transform).transform;
		WaitForSeconds wfs = new WaitForSeconds(0.1f);
		AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);
		if (this.isFirst)
		{
			// Random.Range(101, 1001) yields 101 to 1000, so % 10 gives 0 to 9; 0 to 4 makes the
			// tanks equal, 5 to 9 unequal.
			this.equal = UnityEngine.Random.Range(101, 1001) % 10;
			if (this.equal > 4)
			{
				this.isEqual = false;
			}
			else
			{
				this.isEqual = true;
			}
		}
		else if (this.isEqual)
		{
			this.isEqual = false;
		}
		else
		{
			this.isEqual = true;
		}
		// Each tank gets 5 to 7 fish, and type (0 to 5) is passed to every AABox.
		int fishNum = UnityEngine.Random.Range(101, 1001) % 3 + 5;
		this.type = UnityEngine.Random.Range(101, 1001) % 6;
		for (int i = 0; i < 2; i++)
		{
			if (i == 1)
			{
				initPos.x = 1000f;
				if (!this.isEqual)
				{
					// For an unequal question the second tank gets one fewer fish, for example 6
					// and 5.
					fishNum--;
				}
			}
			// The tanks are the first children of solidPar, ahead of btnPar, so Update can reach
			// them with GetChild(0) and GetChild(1).
			Transform tkPar = UguiMaker.newGameObject("tank" + i.ToString(), this.solidPar).transform;
			UguiMaker.InitGameObj(tkPar.gameObject, this.solidPar, "tk_" + i.ToString(), initPos, Vector3.one);
			UnityEngine.UI.Image img2 = UguiMaker.newImage(string.Empty, tkPar, "amazingaquarium_sprite", "tank3_shadow", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(img2.gameObject, tkPar, "shadow", new Vector3(0f, -30f, 0f), Vector3.one);
			img2 = UguiMaker.newImage(string.Empty, tkPar, "amazingaquarium_sprite", "tank3", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(img2.gameObject, tkPar, "tank", new Vector3(0f, -10f, 0f), Vector3.one);
			img2 = UguiMaker.newImage(string.Empty, tkPar, "amazingaquarium_sprite", "tank3_border", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(img2.gameObject, tkPar, "border", Vector3.zero, Vector3.one);
			img2 = UguiMaker.newImage(string.Empty, tkPar, "amazingaquarium_sprite", "glass", false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(img2.gameObject, tkPar, "glass", Vector3.zero, Vector3.one);
			AABox psf = tkPar.gameObject.AddComponent<AABox>();
			// Update later counts the children of a "fishPar" object under each tank, which AABox
			// is expected to provide.
			psf.SInit(fishNum, this.type);
			yield return wfs;
		}
		this.btnPar = UguiMaker.newGameObject("btnPar", this.solidPar).transform;
		UguiMaker.InitGameObj(this.btnPar.gameObject, this.solidPar, "btnPar", new Vector3(0f, -580f, 0f), Vector3.one);
		string[] btns = new string[]
		{
			"green_up",
			"red_up"
		};
		Vector3 pos = new Vector3(-200f, 0f, 0f);
		for (int j = 0; j < 2; j++)
		{
			if (j == 1)
			{
				pos.x = 200f;
			}
			UnityEngine.UI.Image img = UguiMaker.newImage(string.Empty, this.btnPar, "amazingaquarium_sprite", btns[j], false, LoadResourcesEnum.Ab);
			UguiMaker.InitGameObj(img.gameObject, this.btnPar, btns[j], pos, Vector3.one);
			// The collider matches the image size so the physics raycast in Update can hit it;
			// layer 10 matches the raycast mask 1024 (1 << 10).
			BoxCollider bc = img.gameObject.AddComponent<BoxCollider>();
			bc.center = Vector3.zero;
			bc.size = img.rectTransform.sizeDelta;
			img.gameObject.layer = 10;
		}
		AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);
		AABtn aaBtn = this.btnPar.gameObject.AddComponent<AABtn>();
		aaBtn.Init();
		// The pressed and released sprites are cached here so Update can swap them on each press
		// and release.
		this.red_up = ResManager.GetSprite("amazingaquarium_sprite", "red_up", LoadResourcesEnum.Ab);
		this.red_down = ResManager.GetSprite("amazingaquarium_sprite", "red_down", LoadResourcesEnum.Ab);
		this.green_up = ResManager.GetSprite("amazingaquarium_sprite", "green_up", LoadResourcesEnum.Ab);
		this.green_down = ResManager.GetSprite("amazingaquarium_sprite", "green_down", LoadResourcesEnum.Ab);
		yield return new WaitForSeconds(2f);
		AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-13-8" + ApkInfo.GetTipsLastName(), 1f, true);
		// Clicks are accepted only from this point, after the build, the two-second wait and the
		// spoken tip.
		this.canClick = true;
		yield break;
	}

	private void Update()
	{
		if (!this.canClick)
		{
			return;
		}
		// A non-null mSelect blocks a new press until the current one is released.
		if (Input.GetMouseButtonDown(0) && this.mSelect == null)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit raycastHit;
			if (Physics.Raycast(ray, out raycastHit, 1000f, 1024))
			{
				AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("buttonDown", 1f);
				this.mSelect = raycastHit.transform;
				Image img = this.mSelect.GetComponent<Image>();
				if (this.mSelect.name.Contains("red"))
				{
					img.sprite = this.red_down;
				}
				else
				{
					img.sprite = this.green_down;
				}
				img.SetNativeSize();
			}
		}
		if (Input.GetMouseButtonUp(0) && this.mSelect != null)
		{
			Image img2 = this.mSelect.GetComponent<Image>();
			// The answer is judged from the fish objects currently in each tank, not from isEqual.
			int num = this.solidPar.GetChild(0).Find("fishPar").childCount;
			int num2 = this.solidPar.GetChild(1).Find("fishPar").childCount;
			if (this.mSelect.name.Contains("green"))
			{
				img2.sprite = this.green_up;
				img2.SetNativeSize();
				if (num == num2)
				{
					// Correct answers play tip 4 or 5, chosen at random; wrong answers play tip 2
					// or 3.
					AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-13-" + (UnityEngine.Random.Range(101, 1001) % 2 + 4).ToString() + ApkInfo.GetTipsLastName(), 1f, false);
					AABtn aaBtn = this.btnPar.GetComponent<AABtn>();
					aaBtn.PlayEffect(img2.rectTransform.anchoredPosition3D);
					GlobalParam.AddQuesCorrect();
					this.CallBackFinish();
				}
				else
				{
					GlobalParam.AddQuesError();
					AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-13-" + (UnityEngine.Random.Range(101, 1001) % 2 + 2).ToString() + ApkInfo.GetTipsLastName(), 1f, false);
				}
			}
			else
			{
				img2.sprite = this.red_up;
				img2.SetNativeSize();
				if (num != num2)
				{
					AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-13-" + (UnityEngine.Random.Range(101, 1001) % 2 + 4).ToString() + ApkInfo.GetTipsLastName(), 1f, false);
					AABtn aaBtn2 = this.btnPar.GetComponent<AABtn>();
					aaBtn2.PlayEffect(img2.rectTransform.anchoredPosition3D);
					GlobalParam.AddQuesCorrect();
					this.CallBackFinish();
				}
				else
				{
					AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-13-" + (UnityEngine.Random.Range(101, 1001) % 2 + 2).ToString() + ApkInfo.GetTipsLastName(), 1f, false);
					GlobalParam.AddQuesError();
				}
			}
			// Clearing the selection on every release lets the player try again after a wrong
			// answer.
			this.mSelect = null;
		}
	}

	public void CallBackFinish()
	{
		// Disabling clicks first stops a second answer from being scored while the exit runs.
		this.canClick = false;
		this.CtrlExit();
	}

	private void CtrlExit()
	{
		base.StartCoroutine(this.Exit());
	}

	private IEnumerator Exit()
	{
		// After the first correct answer, the buttons exit and the tanks rearrange after two
		// seconds; after a later one, the level ends after three seconds.
		if (this.isFirst)
		{
			this.isFirst = false;
			AABtn aaBtn = this.btnPar.gameObject.GetComponent<AABtn>();
			aaBtn.CtrlExit();
			yield return new WaitForSeconds(2f);
			this.ChangeQueue();
		}
		else
		{
			yield return new WaitForSeconds(3f);
			AmazingAquariumCtrl.gInstanse.CallBackFinish3();
		}
		yield break;
	}

	public void ChangeQueue()
	{
		// Each AABox under solidPar is told to rearrange; ChangeFinish is what re-enables input
		// afterwards.
		AABox[] aaBoxs = this.solidPar.GetComponentsInChildren<AABox>();
		for (int i = 0; i < aaBoxs.Length; i++)
		{
			aaBoxs[i].SChangeQueue();
		}
	}

	public void ChangeFinish()
	{
		// This returns early until every AAFish reports isStop, so it can be called repeatedly and
		// only takes effect once all fish are still.
		AAFish[] aafishs = this.solidPar.GetComponentsInChildren<AAFish>();
		for (int i = 0; i < aafishs.Length; i++)
		{
			if (!aafishs[i].isStop)
			{
				return;
			}
		}
		AABtn[] aabtns = this.btnPar.GetComponentsInChildren<AABtn>();
		AmazingAquariumCtrl.gInstanse.mSound.PlayShortDefaultAb("enter", 1f);
		for (int j = 0; j < aabtns.Length; j++)
		{
			// Each AABtn under btnPar is initialised again to bring the buttons back for the next
			// answer.
			aabtns[j].Init();
		}
		AmazingAquariumCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-2-13-8" + ApkInfo.GetTipsLastName(), 1f, true);
		this.canClick = true;
	}

	private bool canClick;

	private int equal;

	private int type;

	private bool isEqual;

	private bool isFirst = true;

	private RawImage bg { get; set; }

	private Transform mSelect { get; set; }

	private Transform solidPar { get; set; }

	private Transform btnPar { get; set; }

	private Sprite red_up { get; set; }

	private Sprite green_up { get; set; }

	private Sprite red_down { get; set; }

	private Sprite green_down { get; set; }
}
