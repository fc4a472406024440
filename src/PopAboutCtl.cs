/*
 * Shows a scrollable about page built from images that are downloaded one after another and
 * stacked from top to bottom, with a back button in the top-left corner. Start launches the
 * IEAbout coroutine. IEAbout builds the button and a vertical ScrollRect, then requests numbered
 * images until the first request fails. Each image is fitted to the screen width and placed under
 * the previous one, and the scroll content grows to match. If not even the first image arrives,
 * the popup destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class PopAboutCtl : PopBase
{
	#region 核心编程
	void Start()
	{
		StartCoroutine
			(
				IEAbout()
				);
	}

	public override void Open()
	{

	}

	public override void Close()
	{
		Destroy(this.gameObject);
	}

	public void ClkClose()
	{
		PopUIManager.Close(PopEnum.About);
	}

	#endregion

	IEnumerator IEAbout()
	{
		var btn = UguiMaker.newButton("btnReturn", this.transform, "online_sprite", "icon_back_nor", LoadResourcesEnum.Ab);
		// Anchored positions are measured from the centre, so half the screen width and height
		// minus 60 puts the button 60 units in from the top-left corner.
		btn.image.rectTransform.anchoredPosition = new Vector2(Common.gWidth * -0.5f+60f, Common.gHeight*0.5f-60f);
		btn.transition = Selectable.Transition.SpriteSwap;
		SpriteState state = new SpriteState();{
			state.disabledSprite = ResManager.GetSprite("online_sprite", "icon_back_nor", LoadResourcesEnum.Ab);
			state.highlightedSprite = ResManager.GetSprite("online_sprite", "icon_back_nor", LoadResourcesEnum.Ab);
			// Only the pressed state uses a different sprite. The disabled and highlighted states
			// reuse the normal one.
			state.pressedSprite = ResManager.GetSprite("online_sprite", "icon_back_press", LoadResourcesEnum.Ab);
		}
		btn.spriteState = state;
		btn.onClick.AddListener(()=>
		{
			SoundManager.instance.PlayShort("button_down", 1f);
			RuntimeInvoke.InvokePlay(0.2f, ()=> {
				ClkClose();
			});
		});
		var scroll = UguiMaker.newGameObject<ScrollRect>("scroll", this.transform);
		var contex = UguiMaker.newGameObject("context", scroll.transform).GetComponent<RectTransform>();
		scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
		scroll.movementType = ScrollRect.MovementType.Clamped;
		scroll.content = contex;
		scroll.horizontal = false;
		
		// The top-centre pivot and anchors make the content grow downward from the top of the
		// view. A zero anchoredPosition makes the scroll start at the first image.
		contex.pivot = new Vector2(0.5f, 1f);
		contex.anchorMax = new Vector2(0.5f, 1f);
		contex.anchorMin = new Vector2(0.5f, 1f);
		contex.sizeDelta = new Vector2(Common.gWidth, Common.gHeight);
		contex.anchoredPosition = Vector2.zero;
		btn.transform.SetAsLastSibling();
		// The button stays hidden until the first request completes, whether it succeeded or
		// failed.
		btn.gameObject.SetActive(false);
		int jpgIndex = 1;
		Vector2 pos = Vector2.zero;
		List<RawImage> jpgs = new List<RawImage>();
		while (true)
		{
			string url = string.Empty;
			if (jpgIndex == 1)
				url = "http://update.example/app/about.jpg";
			else
				url = "http://update.example/app/about_" + (jpgIndex < 10? ("0" + jpgIndex): jpgIndex.ToString()) + ".jpg";
			Debug.Log("Image url:" + url);
			WWW www = new WWW(url);
			yield return www;
			btn.gameObject.SetActive(true);
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError(url + "\n" + www.error);
				// The first failing request ends the sequence, so images after a gap in the
				// numbering are never requested.
				break;
			}
			else
			{
				var imghero = UguiMaker.newGameObject<RawImage>("jpg", contex);
				imghero.rectTransform.pivot = new Vector2(0.5f, 1f);
				imghero.rectTransform.anchorMax = new Vector2(0.5f,1f);
				imghero.rectTransform.anchorMin= new Vector2(0.5f,1f);
				// The height keeps the texture's aspect ratio at full screen width. For example,
				// with gWidth 1280 and an 800×1600 texture, the height is 1280·1600/800 = 2560.
				imghero.rectTransform.sizeDelta = new Vector2(Common.gWidth, (1f * Common.gWidth * www.texture.height / www.texture.width));
				imghero.texture = www.texture;
				imghero.texture.wrapMode = TextureWrapMode.Clamp;
				jpgs.Add(imghero);
				if (jpgIndex == 1)
				{
					var text = UguiMaker.newText("versionTxt", imghero.transform);
					text.transform.localScale = UnityEngine.Vector3.one;
					text.text = "版本号：V" + Application.version.ToString();
					text.alignment = TextAnchor.MiddleCenter;
					text.fontSize = 32;
					text.font = Global.instance.mFontUI_Default;
					text.fontStyle = FontStyle.Normal;
					text.color = Color.white;
					text.rectTransform.sizeDelta = new UnityEngine.Vector2(600, 80);
					text.rectTransform.anchoredPosition = new Vector2(0, -130f);
					text.raycastTarget = false;
				}

				jpgIndex++;
				// Each image sits at the running offset. The offset then moves down by the image's
				// height, and the content height becomes the total stacked height, so the
				// ScrollRect can reach the last image.
				imghero.rectTransform.anchoredPosition = pos;
				pos = pos + new Vector2(0f, -imghero.rectTransform.sizeDelta.y);
				contex.sizeDelta = new Vector2(Common.gWidth, Mathf.Abs(pos.y));
			}
		}
		// This point is reached only after the loop breaks on an error. A count of zero means the
		// very first download failed.
		if (jpgs.Count == 0)
		{
			Destroy(this.gameObject);
			yield break;
		}
	}
}
