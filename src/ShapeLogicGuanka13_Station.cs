/*
 * Builds a small UGUI figure from a body image and a head made of a background, hair and face,
 * then lets the player fill in its parts and compares them with a correct set of part indices.
 * Init stores the correct data, resets the shown indices and creates the child images. ShowHead
 * and ShowBody swap sprites and record which indices are now shown, and Check compares those
 * indices with the stored data. SetAsQuestion hides the figure behind a clickable marker; clicking
 * it selects this station through the shared gSelect and animates the matching option held by the
 * level controller.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class ShapeLogicGuanka13_Station : MonoBehaviour
{
  public RectTransform mRtran ;
  public RectTransform mHead ;
  public Image mHeadBg ;
  public Image mHair ;
  public Image mFace ;
  public Image mBody ;
  public Image mWhat;

  public ShapeLogicGuanka13.StationData mcorrect_data = null;
  public int   mid_temp_hair;
  public int   mid_temp_face;
  public int   mid_temp_body;
  public bool  mdata_is_over = false;
  private BoxCollider mBox = null;

  /// <param name="data">正确的数据</param>
  public void Init(ShapeLogicGuanka13.StationData data)
  {
    data.DebugLog();
    mdata_is_over = false ;
    mcorrect_data = data ;
    // -1 marks a part as not chosen yet, so Check fails until ShowHead and ShowBody have recorded
    // indices that match the correct data.
    mid_temp_hair   = -1;
    mid_temp_face   = -1;
    mid_temp_body   = -1;
    mRtran = this.gameObject.GetComponent<RectTransform> ();
    // With the pivot at bottom centre, the rotations in TShake, TError and THide swing the figure
    // around its feet.
    mRtran.pivot     = new Vector2 (0.5f, 0f);
    mRtran.sizeDelta = new Vector2 (100, 120);
    mBody = UguiMaker.newImage("body", this.transform, "shapelogic_sprite", "guanka13_station_body" + data.body) ;
    mHead = UguiMaker.newGameObject("head", this.transform ).GetComponent<RectTransform>();
    mHeadBg= UguiMaker.newImage("bg", mHead, "shapelogic_sprite", "guanka13_station_head");
    mHair  = UguiMaker.newImage("hair", mHead, "shapelogic_sprite", "guanka13_station_hair" + data.hair) ;
    mFace  = UguiMaker.newImage("face", mHead, "shapelogic_sprite", "guanka13_station_face" + data.face) ;
    mHair.rectTransform.anchoredPosition = new Vector2(-4.3f, 33.5f);
    mFace.rectTransform.anchoredPosition = new Vector2(-1.35f, -7.93f);
    // The head sits 83 units above the pivot, on top of the body.
    mHead.anchoredPosition = new Vector2(0f, 83f);
  }
  
  public void ShowHead( ShapeLogicGuanka13.StationData data )
  {
    // A null argument only hides the head; the recorded hair and face indices keep their last
    // values, and Check still compares them.
    if (null == data)
    {
      mHead.gameObject.SetActive( false );
    }
    else
    {
      mHead.gameObject.SetActive(true);
      mHair.sprite = ResManager.GetSprite( "shapelogic_sprite", "guanka13_station_hair" + data.hair );
      mFace.sprite = ResManager.GetSprite( "shapelogic_sprite", "guanka13_station_face" + data.face );
      mid_temp_hair= data.hair;
      mid_temp_face = data.face;
    }
  }

  public void ShowBody( ShapeLogicGuanka13.StationData data )
  {
    if (null == data)
    {
      mBody.gameObject.SetActive(false);
    }
    else
    {
      mBody.gameObject.SetActive(true);
      mBody.sprite = ResManager.GetSprite("shapelogic_sprite", "guanka13_station_body" + data.body );
      mid_temp_body = data.body;
    }
  }

  public void SetBoxEnable(bool _enable )
  {
    // mBox is assigned only in AddBox, so AddBox must run before this.
    mBox.enabled = _enable;
  }

  public void SetAsQuestion()
  {
    // The marker is created and wired to OnClkWhat only once; later calls reuse it.
    if (null == mWhat)
    {
      mWhat = UguiMaker.newImage("mWhat", this.transform, "shapelogic_sprite", "guanka13_what", true);
      mWhat.rectTransform.anchoredPosition = new Vector2(0,31.2f);
      Button _btn= mWhat.gameObject.AddComponent<Button>() ;
      _btn.onClick .AddListener(OnClkWhat);
    }
    // As first sibling it is drawn behind the head and body images.
    mWhat.transform.SetAsFirstSibling();
    mWhat.gameObject.SetActive(true);
    mWhat.transform.localScale = new Vector3(0.8f,0.8f,1);
    mHead.gameObject.SetActive(false);
    mBody.gameObject.SetActive(false);
  }

  public void HideQuestion()
  {
    mWhat.gameObject.SetActive(false);
  }

  /// <summary>
  /// 校对是否对应，不对应则播放错误
  /// </summary>
  public bool Check( )
  {
    bool _shunxu = true;
    if( mcorrect_data.hair != mid_temp_hair )
    {
      _shunxu = false ;
    }
    if( mcorrect_data.face != mid_temp_face )
    {
      _shunxu = false ;
    }
    if( mcorrect_data.body != mid_temp_body )
    {
      _shunxu = false ;
    }
    // All three parts must match for a true result; any mismatch starts a single TError wobble.
    if ( false == _shunxu )
    {
      PlayThread("TError");
    }
    return _shunxu;
  }

  public void AddBox ()
  {
    mBox = this.gameObject.AddComponent<BoxCollider>() ;
    mBox.size   = new Vector3( 150f, 212f, 1f );
    mBox.center = new Vector3(0, 102 , 0 );
  }

  public void PlayThread(string thread_name)
  {
    // Coroutines are started by method name, which lets StopThread stop them by the same string.
    StartCoroutine(thread_name);
  }
  public void StopThread(string thread_name)
  {
    StopCoroutine(thread_name);
  }

  IEnumerator TShake()
  {
    float p = 0;
    // Endless sway of ±5 degrees; only StopThread("TShake") ends it, as THide does.
    while (true)
    {
      mRtran.localEulerAngles = new Vector3(0, 0, Mathf.Sin(p) * 5);
      p += 0.08f;
      yield return new WaitForSeconds(0.01f);
    }
  }

  IEnumerator TError()
  {
    // i runs 0, 0.08 … 0.96, about 13 steps, giving three sine cycles of ±5 degrees before the
    // rotation is reset.
    for (float i = 0; i < 1f; i += 0.08f)
    {
      mRtran.localEulerAngles = new Vector3(0, 0, Mathf.Sin(6 * Mathf.PI * i) * 5);
      yield return new WaitForSeconds(0.01f);
    }
    mRtran.localEulerAngles = Vector3.zero;
  }

  IEnumerator THide()
  {
    ShapeLogicCtl.instance.mSound.PlayShort("按钮点击错误");
    ShapeLogicCtl.instance.mSound.PlayShort("素材出去通用");
    StopThread("TShake");
    // Steps of 0.03 fade every part from opaque toward transparent while wobbling up to 15
    // degrees.
    for (float i = 0; i < 1f; i += 0.03f)
    {
      Color cor = Color.Lerp(Color.white, new Color(1, 1, 1, 0), i);
      mHair.color = cor;
      mFace.color = cor;
      mBody.color = cor;
      mHeadBg.color = cor;
      mRtran.localEulerAngles = new Vector3(0, 0, Mathf.Sin(6 * Mathf.PI * i) * 15);
      yield return new WaitForSeconds(0.01f);
    }
  }

  /// <summary>
  /// Static, so only one station across all instances counts as selected.
  /// </summary>
  static public ShapeLogicGuanka13_Station gSelect = null;

  public void OnClkWhat()
  {
    // Clicks are ignored unless the level controller allows selection.
    if( false == ShapeLogicCtl.instance.mGuankaCtl13.mdata_select)
    {
      return;
    }
    ShapeLogicCtl.instance.mSound.PlayShort("inputnumclick");
    // The previous selection gets its plain marker back and its option plays TRunOut before the
    // new one plays TRunIn.
    if (null != gSelect)
    {
      gSelect.mWhat.sprite = ResManager.GetSprite("shapelogic_sprite", "guanka13_what");
      // A station's position in mSelectStation indexes mSelectOption, so both lists must stay in
      // the same order.
      int tindex = ShapeLogicCtl.instance.mGuankaCtl13.mSelectStation.IndexOf(gSelect);
      ShapeLogicCtl.instance.mGuankaCtl13.mSelectOption[tindex].PlayThread("TRunOut");
    }
    gSelect = this;
    mWhat.sprite = ResManager.GetSprite("shapelogic_sprite", "guanka13_what_select");
    int index = ShapeLogicCtl.instance.mGuankaCtl13.mSelectStation.IndexOf( gSelect );
    ShapeLogicCtl.instance.mGuankaCtl13.mSelectOption[index].PlayThread("TRunIn");

  }
}
