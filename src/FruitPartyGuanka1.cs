/*
 * Runs the first level of a fruit-box counting scene on a UI canvas: a box rides a conveyor in,
 * six copies of one fruit pop up, and the player drags one into the box. `Init` builds the
 * scrolling background and conveyor lines, and `Begin` resets the round state and starts the
 * `TPlayBg` and `TBegin0` coroutines. `TPlayBg` scrolls the lines only while `bg_loop` is set, and
 * the staging coroutines toggle that flag together with the machine sound. `Update` handles
 * dragging only while `can_update` is true. A successful drop starts `TBegin1`, which either
 * brings in a second box and fruit set or, on the last round, pans the background, plays a thief
 * taking a fruit and loads the next scene.
 */
using DG.Tweening;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FruitPartyGuanka1 : MonoBehaviour
{
    /// <summary>
    /// Looping machine sound added lazily by `TBegin0` and reused for every conveyor move.
    /// </summary>
    private AudioSource mAudioJiXie = null;
    private Image mBg0 = null;
    private Image mBg1 = null;
    private Image mMask = null;
    private Image mFruitTou = null;
    private RectTransform mRtranBg = null;
    private RectTransform mRtranSelect = null;
    private List<Image> mLines = new List<Image>();
    private List<FruitPartyBox> mBoxs = new List<FruitPartyBox>();
    private GuideHandCtl mHand = null;
    /// <summary>
    /// Index of the current round into `mdata_fuit` and `mBoxs`; `TBegin1` advances it after each
    /// successful drop.
    /// </summary>
    private int mdata_time = 0;
    /// <summary>
    /// Picks the input handler in `Update`; `Begin` sets it to 0, so `UpdateType0` is the one that
    /// runs.
    /// </summary>
    private int mdata_type = 0;
    /// <summary>
    /// Fruit ids for the rounds in play order, built in `Begin` as two of the ids 0, 2 and 3 in
    /// random order.
    /// </summary>
    private List<int> mdata_fuit = new List<int>();
    /// <summary>
    /// Fruit currently being dragged, or null when nothing is held.
    /// </summary>
    private GameObject type0_select_fuit = null;
    /// <summary>
    /// Gate for all drag input; the staging coroutines clear it while boxes and fruits animate and
    /// set it once the fruits are ready.
    /// </summary>
    private bool can_update = false;
    /// <summary>
    /// Spine bone on the thief's hand that `LateUpdate` makes `mFruitTou` follow.
    /// </summary>
    private Spine.Bone mBoneXiaoTouHand = null;
    private SkeletonGraphic spine_hand = null;
    /// <summary>
    /// While false, `TPlayBg` idles and neither moves lines nor counts ticks.
    /// </summary>
    private bool bg_loop = false;
    /// <summary>
    /// Offset from the cursor to the grabbed fruit's position, so the fruit keeps its grab point
    /// instead of snapping its centre to the cursor.
    /// </summary>
    private Vector3 temp_offset = Vector3.zero;
    /// <summary>
    /// Public tuning values that map the bone's skeleton-space position and rotation onto the
    /// canvas: position is multiplied by `mBoneScale` and shifted by `mBoneOffset`, and the angle
    /// is added to the bone rotation.
    /// </summary>
    public float mBoneScale = 98.0f;
    public float mBoneAngle = 45.1f;
    public Vector3 mBoneOffset = new Vector3( 0.0f ,0.0f ,0.0f );

    void Awake()
    {

    }
    void Update()
    {
        if ( false == can_update )
        {
            return;
        }
        // Only mode 0 has behaviour; any other value routes to the empty `UpdateType1`.
        if ( mdata_type == 0 )
        {
            UpdateType0();
        }
        else
        {
            UpdateType1();
        }
    }
    void UpdateType0()
    {
        // On press, the first ray hit named "rtran_fruit" becomes the dragged fruit; each new
        // press first clears any earlier selection.
        if ( Input.GetMouseButtonDown( 0 ) )
        {
            type0_select_fuit = null;
            RaycastHit[] temp = Common.getMouseRayHits();
            foreach ( RaycastHit item in temp )
            {
                if ( item.collider.gameObject.name.Equals( "rtran_fruit" ) )
                {
                    type0_select_fuit = item.collider.gameObject;
                    break;
                }
            }
            if ( null != type0_select_fuit )
            {
                FruitPartyCtl.instance.mSound.PlayShort( "select0" ,1.0f );
                // Reparenting to this transform and making it the last sibling draws the dragged
                // fruit above the box and every other fruit.
                type0_select_fuit.transform.SetParent( transform );
                type0_select_fuit.transform.SetAsLastSibling();
                type0_select_fuit.transform.Find( "shadow" ).gameObject.SetActive( false );
                // The collider is disabled so the release raycast finds the "fruit_box" under the
                // fruit rather than the dragged fruit itself.
                type0_select_fuit.GetComponent<BoxCollider>().enabled = false;
                temp_offset = type0_select_fuit.transform.localPosition - Common.getMouseLocalPos( transform );
                // The first grab removes the guide hand created in `TBegin0`.
                if ( null != mHand )
                {
                    Destroy( mHand.gameObject );
                }
            }
        }
        // `GetMouseButton` is false on the release frame, so that frame falls through to the
        // release branch below.
        if ( Input.GetMouseButton( 0 ) && null != type0_select_fuit )
        {
            type0_select_fuit.transform.localPosition = Common.getMouseLocalPos( transform ) + temp_offset;
        }
        else if ( Input.GetMouseButtonUp( 0 ) && null != type0_select_fuit )
        {
            bool in_box = false;
            RaycastHit[] temp = Common.getMouseRayHits();
            foreach ( RaycastHit item in temp )
            {
                if ( item.collider.gameObject.name.Equals( "fruit_box" ) )
                {
                    in_box = true;
                    break;
                }
            }
            // The drop counts only if the release ray hits an object named "fruit_box"; otherwise
            // the fruit animates back to the ground row.
            if ( in_box )
            {
                PlayType0Tip( mdata_fuit[mdata_time] );
                FruitPartyCtl.instance.mSound.PlayShort( "select1" ,1.0f );
                // The fruit goes back under `mRtranSelect` hidden, so `TBegin1` shrinks it with
                // the others and destroys it along with that parent.
                type0_select_fuit.transform.SetParent( mRtranSelect );
                type0_select_fuit.gameObject.SetActive( false );
                mBoxs[mdata_time].ShowAll();
                mBoxs[mdata_time].PlayTipAnim();
                // `TBegin1` clears `can_update` at once, so no further drags are possible until
                // the next round is staged.
                StartCoroutine( "TBegin1" );
            }
            else
            {
                FruitPartyCtl.instance.mSound.PlayShort( "move_reset" ,1.0f );
                StartCoroutine( TType0Reset( type0_select_fuit ) );
            }
            // Cleared in both branches so later frames with the button released do nothing.
            type0_select_fuit = null;
        }
    }
    void UpdateType1()
    {

    }
    /// <summary>
    /// `LateUpdate` runs after every `Update` of the frame, so the stolen fruit image is placed
    /// using the hand bone's latest values.
    /// </summary>
    void LateUpdate()
    {
        if ( null != mFruitTou && null != mBoneXiaoTouHand )
        {
            // Bone world coordinates are in skeleton units; for example bone (1.0, 0.5) with scale
            // 98 and zero offset gives anchored position (98, 49).
            mFruitTou.rectTransform.anchoredPosition3D = new Vector3( mBoneXiaoTouHand.WorldX ,mBoneXiaoTouHand.WorldY ,0.0f ) * mBoneScale + mBoneOffset;
            mFruitTou.rectTransform.localEulerAngles = new Vector3( 0.0f ,0.0f ,mBoneXiaoTouHand.Rotation + mBoneAngle );
        }
    }
    public void Init()
    {
        // Must run before `Begin`, because `TPlayBg` parents lines to `mMask` and `TBegin0` places
        // boxes under `mRtranBg`.
        mRtranBg = UguiMaker.newGameObject( "mRtranBg",transform ).GetComponent<RectTransform>();
        
        // Shifting the container left by half the screen width puts the left-pivoted background's
        // left edge at the screen's left edge when the parent is centred.
        mRtranBg.anchoredPosition = new Vector2( Common.gWidth * -0.5f ,0.0f );

        mBg0 =  UguiMaker.newImage( "mBg0",mRtranBg,"fruitparty_sprite","guanka1_bg",false,LoadResourcesEnum.Ab );
        mBg1 =  UguiMaker.newImage( "mBg1",mRtranBg,"fruitparty_sprite","guanka1_bg0",false,LoadResourcesEnum.Ab );
        mBg0.type = Image.Type.Sliced;
        mBg1.type = Image.Type.Sliced;
        // Both background strips are 3244 wide, wider than the screen; the last round pans
        // `mRtranBg` across this width.
        mBg0.rectTransform.sizeDelta = new Vector2( 3244.0f ,962.0f );
        mBg1.rectTransform.sizeDelta = new Vector2( 3244.0f ,583.0f );
        mBg0.rectTransform.pivot = new Vector2( 0.0f ,0.5f );
        mBg1.rectTransform.pivot = new Vector2( 0.0f ,0.0f );
        mBg0.rectTransform.anchoredPosition = new Vector2( 0.0f ,0.0f );
        mBg1.rectTransform.anchoredPosition = new Vector2( 0.0f ,Common.gHeight * -0.5f );
        // The mask uses the same sprite and rect as `mBg1` but hides its own graphic, so it only
        // clips the conveyor lines to that strip.
        mMask = UguiMaker.newImage( "mMask",mRtranBg,"fruitparty_sprite","guanka1_bg0",false,LoadResourcesEnum.Ab );
        mMask.type = Image.Type.Sliced;
        mMask.rectTransform.sizeDelta = new Vector2( 3244.0f ,583.0f );
        mMask.rectTransform.pivot = new Vector2( 0.0f ,0.0f );
        mMask.rectTransform.anchoredPosition = new Vector2( 0.0f ,Common.gHeight * -0.5f );
        mMask.gameObject.AddComponent<Mask>().showMaskGraphic = false;
        // Twelve lines start 240 apart, at x = 0, 240, …, 2640, so the conveyor is already striped
        // before any new line is emitted.
        for ( int i = 0; i < 12; ++i )
        {
            Image item = UguiMaker.newImage( "line",mMask.rectTransform,"public","white",false,LoadResourcesEnum.Ab );
            item.color = (Color)new Color32( 118 ,202 ,209 ,255 );
            item.rectTransform.sizeDelta = new Vector2( 4.0f ,700.0f );
            item.rectTransform.anchorMin = new Vector2( 0.0f ,0.5f );
            item.rectTransform.anchorMax = new Vector2( 0.0f ,0.5f );
            item.rectTransform.anchoredPosition = new Vector2( i * 240 ,0.0f );
            mLines.Add( item );
        }
    }
    /// <summary>
    /// Call after `Init`; it resets round state and starts the background and staging coroutines by
    /// name.
    /// </summary>
    public void Begin()
    {
        bg_loop = false;
        mdata_time = 0;
        mdata_type = 0;
        mdata_fuit = new List<int>{ 0,2,3 };
        // Removes one of the three ids at a random index 0–2, leaving two fruit ids, one for each
        // round.
        mdata_fuit.RemoveAt( UnityEngine.Random.Range( 0 ,1000 ) % 3 );
        mdata_fuit = Common.BreakRank( mdata_fuit );
        // Only the list is cleared; box objects from an earlier run are not destroyed here.
        mBoxs.Clear();
        StartCoroutine( "TPlayBg" );
        StartCoroutine( "TBegin0" );
    }
    /// <summary>
    /// Conveyor animation ticking roughly every 0.01 s while `bg_loop` is true; when false it polls
    /// every 0.1 s and does not advance `shoot_count`.
    /// </summary>
    IEnumerator TPlayBg()
    {
        int shoot_count = 1;
        while ( true )
        {
            if ( !bg_loop )
            {
                yield return new WaitForSeconds( 0.1f );
                continue;
            }
            Image mLine_img = null;
            // Every 30th active tick, an inactive line is reused, or a new one is added to the
            // pool if all are in use, and restarted at x = -5.
            if ( shoot_count % 30 == 0 )
            {
                for ( int i = 0; i < mLines.Count; ++i )
                {
                    if ( !mLines[i].gameObject.activeSelf )
                    {
                        mLine_img = mLines[i];
                        break;
                    }
                }
                if ( null == mLine_img )
                {
                    mLine_img = UguiMaker.newImage( "line",mMask.rectTransform,"public","white",false,LoadResourcesEnum.Ab );
                    mLine_img.color = (Color)new Color32( 118 ,202 ,209 ,255 );
                    mLine_img.rectTransform.sizeDelta = new Vector2( 4.0f ,700.0f );
                    mLine_img.rectTransform.anchorMin = new Vector2( 0.0f ,0.5f );
                    mLine_img.rectTransform.anchorMax = new Vector2( 0.0f ,0.5f );
                    mLine_img.rectTransform.anchoredPosition = new Vector2( -5.0f ,0.0f );
                    mLines.Add( mLine_img );
                }
                mLine_img.rectTransform.anchoredPosition = new Vector2( -5.0f ,0.0f );
                mLine_img.gameObject.SetActive( true );
            }
            ++shoot_count;
            for ( int i = 0; i < mLines.Count; ++i )
            {
                if ( mLines[i].gameObject.activeSelf )
                {
                    // Lines slow to 4 units per tick between x 1753 and 2036 and move 9.5
                    // elsewhere; at 9.5 per tick, lines emitted 30 ticks apart are 285 units
                    // apart.
                    if ( mLines[i].rectTransform.anchoredPosition.x > 1753.0f && mLines[i].rectTransform.anchoredPosition.x < 2036.0f )
                    {
                        mLines[i].rectTransform.anchoredPosition += new Vector2( 4.0f ,0.0f );
                    }
                    else
                    {
                        mLines[i].rectTransform.anchoredPosition += new Vector2( 9.5f ,0.0f );
                    }
                    // Past x 3235, near the 3244-wide strip's right end, a line is deactivated and
                    // becomes free for reuse.
                    if ( mLines[i].rectTransform.anchoredPosition.x > 3235.0f )
                    {
                        mLines[i].gameObject.SetActive( false );
                    }
                }
            }
            yield return new WaitForSeconds( 0.01f );
        }
    }
    /// <summary>
    /// Stages the first round: clears input, spawns the box off to the left, slides it in with the
    /// conveyor running, then pops in six fruits and enables dragging.
    /// </summary>
    IEnumerator TBegin0()
    {
        can_update = false;
        yield return new WaitForSeconds( 0.5f );

        // Parent for this round's fruits; `TBegin1` destroys it, and every fruit under it, when
        // the round ends.
        mRtranSelect = UguiMaker.newGameObject( "mRtranSelect",transform ).GetComponent<RectTransform>();
        GameObject item = ResManager.GetPrefab( "fruitparty_prefab","fruit_box" );
        FruitPartyBox box = item.GetComponent<FruitPartyBox>();
        FruitPartyCtl.instance.mSound.PlayTipDefaultAb( "规则1" + ApkInfo.GetTipsLastName() ,1.0f ,true );
        UguiMaker.InitGameObj( item ,mRtranBg ,"fruit_box" ,new Vector3( -300.0f ,0.0f ,0.0f ) ,Vector3.one );
        int fruit_id = mdata_fuit[mdata_time];
        box.Init( fruit_id );
        box.InitGuanka1();
        // `mBoxs` indexes follow rounds, so `mBoxs[mdata_time]` in `UpdateType0` is this round's
        // box.
        mBoxs.Add( box );

        if ( null == mAudioJiXie )
        {
            mAudioJiXie = gameObject.AddComponent<AudioSource>();
            mAudioJiXie.clip = ResManager.GetClip( "fruitparty_sound" ,"ef机械" );
            mAudioJiXie.loop = true;
            mAudioJiXie.volume = 0.2f;
        }
        bg_loop = true;
        mAudioJiXie.Play();

        Vector3 pos0 = new Vector3( -300 ,-94.0f + GlobalParam.adjust_offset.y,0.0f );
        Vector3 pos1 = new Vector3( 633 ,-94.0f + GlobalParam.adjust_offset.y,0.0f );
        // The 0.0085 step gives about 118 steps of at least 0.01 s from x -300 to 633; the final
        // assignment covers the last step that the loop skips.
        for ( float i = 0.0f; i < 1.0f; i += 0.0085f )
        {
            box.mRtran.anchoredPosition3D = Vector3.Lerp( pos0 ,pos1 ,i );
            yield return new WaitForSeconds( 0.01f );
        }
        box.mRtran.anchoredPosition3D = pos1;

        bg_loop = false;
        mAudioJiXie.Stop();

        // Candidate ground positions come from `Common.PosSortByWidth`, and each is raised at
        // random by 0, 50 or 100 units to stagger the row.
        List<Vector3> fruits_item_pos = Common.PosSortByWidth( 1200.0f ,10 ,-291.0f );
        List<Vector2> poss = new List<Vector2>( );
        for ( int i = 0; i < fruits_item_pos.Count; ++i )
        {
            switch ( UnityEngine.Random.Range( 0 ,1000 ) % 3 )
            {
                case 0:
                    poss.Add( new Vector2( fruits_item_pos[i].x ,fruits_item_pos[i].y ) );
                    break;
                case 1:
                    poss.Add( new Vector2( fruits_item_pos[i].x ,fruits_item_pos[i].y + 50.0f ) );
                    break;
                case 2:
                    poss.Add( new Vector2( fruits_item_pos[i].x ,fruits_item_pos[i].y + 100.0f ) );
                    break;
            }
        }
        List<RectTransform> fruits = new List<RectTransform>( );
        // Six positions are drawn without replacement, so the candidate list must hold at least
        // six entries.
        for ( int i = 0; i < 6; ++i )
        {
            int index = UnityEngine.Random.Range( 0 ,1000 ) % poss.Count;
            RectTransform item_rtran = UguiMaker.newGameObject( "rtran_fruit" ,mRtranSelect ).GetComponent<RectTransform>();
            item_rtran.anchoredPosition = poss[index] + GlobalParam.adjust_offset;
            poss.RemoveAt( index );
            fruits.Add( item_rtran );

            Image item_shadow = UguiMaker.newImage( "shadow",item_rtran,"public","shadow",false,LoadResourcesEnum.Ab );
            item_shadow.rectTransform.anchoredPosition = new Vector2( -11.0f ,-82.7f );
            item_shadow.rectTransform.sizeDelta = new Vector2( 110.0f ,36.0f );
            item_shadow.color = new Color( 0.0f ,0.0f ,0.0f ,0.3f );

            // All six fruits use the same sprite, the one for this round's fruit id.
            Image img = UguiMaker.newImage( "fruit",item_rtran,"fruitparty_sprite","fruit" + fruit_id.ToString(),false,LoadResourcesEnum.Ab );
            BoxCollider item_boxcollider = item_rtran.gameObject.AddComponent<BoxCollider>();
            item_boxcollider.size = new Vector3( 120.0f ,192.0f ,1.0f );
            item_boxcollider.center = new Vector3( -16.0f ,0.0f ,0.0f);
        }
        // Orders fruits from highest y to lowest, so lower fruits get higher sibling indexes and
        // draw in front of those behind them.
        fruits.Sort( delegate ( RectTransform x ,RectTransform y )
        {
            if ( x.anchoredPosition.y > y.anchoredPosition.y )
            {
                return -1;
            }
            else
            {
                return 1;
            }
        } );
        for ( int i = 0; i < fruits.Count; ++i )
        {
            fruits[i].transform.SetSiblingIndex( i );
        }
        // Pop-in: scale is i plus 0.5·sin(πi), overshooting above 1 mid-animation; at i = 0.56 it
        // is about 0.56 + 0.49 = 1.05. The loop then sets scale to exactly 1.
        for ( float i = 0.0f; i < 1.0f; i += 0.08f )
        {
            float offset = 0.5f * Mathf.Sin( Mathf.PI * i );
            Vector3 scale = Vector3.Lerp( Vector3.zero ,Vector3.one ,i ) + new Vector3( offset ,offset ,0.0f );
            for ( int j = 0; j < fruits.Count; ++j )
            {
                fruits[j].transform.localScale = scale;
            }
            yield return new WaitForSeconds( 0.01f );
        }
        for ( int i = 0; i < fruits.Count; ++i )
        {
            fruits[i].transform.localScale = Vector3.one;
        }
        can_update = true;
        // The drag guide plays only the first time, across all runs, that reads `isplay_guide1` on
        // the shared controller.
        if ( false == FruitPartyCtl.instance.isplay_guide1 )
        {
            FruitPartyCtl.instance.isplay_guide1 = true;
            mHand = GuideHandCtl.Create( transform );
            // Both points are moved into this transform's local space, offset there (40 below the
            // fruit, 60 above the box) and converted back to world space, so the offsets are in
            // canvas units.
            mHand.GuideTipDrag( transform.localToWorldMatrix.MultiplyPoint( transform.worldToLocalMatrix.MultiplyPoint( fruits[0].transform.position ) + new Vector3( 0.0f ,-40.0f ,0.0f ) )
                ,transform.localToWorldMatrix.MultiplyPoint( transform.worldToLocalMatrix.MultiplyPoint( mBoxs[0].transform.position ) + new Vector3( 0.0f ,60.0f ,0.0f ) ) ,-1 ,1.0f ,"hand1" );
        }
    }
    /// <summary>
    /// Runs after a successful drop. Once `mdata_time` advances to 1 it stages the second round;
    /// otherwise it plays the ending and changes scene.
    /// </summary>
    IEnumerator TBegin1()
    {
        can_update = false;
        // Fixed pause before the fruits shrink away, during which dragging stays off.
        yield return new WaitForSeconds( 8.5f );
        List<Transform> temp_fruits = new List<Transform>( );
        // The children are copied to a list first, so the scale loop works over a fixed set.
        for ( int i = 0; i < mRtranSelect.childCount; ++i )
        {
            temp_fruits.Add( mRtranSelect.GetChild( i ) );
        }
        for ( float i = 0.0f; i < 1.0f; i += 0.08f )
        {
            float offset = 0.5f * Mathf.Sin( Mathf.PI * i );
            // Mirror of the pop-in: scale falls from 1 to 0 with the same sine bulge added.
            Vector3 scale = Vector3.Lerp( Vector3.one ,Vector3.zero ,i ) + new Vector3( offset ,offset ,0.0f );
            for ( int j = 0; j < temp_fruits.Count; ++j )
            {
                temp_fruits[j].localScale = scale;
            }
            yield return new WaitForSeconds( 0.01f );
        }
        Destroy( mRtranSelect.gameObject );
        mRtranSelect = null;

        ++mdata_time;
        // Second round: the old box slides 2025 to the right while the new one enters from -520 to
        // 633, both on a 0.0068 step (about 148 ticks).
        if ( mdata_time == 1 )
        {
            GameObject item = ResManager.GetPrefab( "fruitparty_prefab","fruit_box" );
            FruitPartyBox box = item.GetComponent<FruitPartyBox>();

            UguiMaker.InitGameObj( item ,mRtranBg ,"fruit_box" ,new Vector3( -300.0f ,0.0f ,0.0f ) ,Vector3.one );
            int fruit_id = mdata_fuit[mdata_time];
            box.Init( fruit_id );
            box.InitGuanka1();
            mBoxs.Add( box );

            Vector3 box0_pos0 = mBoxs[0].transform.localPosition;
            Vector3 box0_pos1 = box0_pos0 + new Vector3( 2025 ,0.0f ,0.0f );
            Vector3 box1_pos0 = new Vector3( -520 ,-94.0f + GlobalParam.adjust_offset.y ,0.0f );
            Vector3 box1_pos1 = new Vector3( 633 ,-94.0f + GlobalParam.adjust_offset.y ,0.0f );
            bg_loop = true;
            mAudioJiXie.Play();
            for ( float i = 0.0f; i < 1.0f; i += 0.0068f )
            {
                mBoxs[0].mRtran.anchoredPosition3D = Vector3.Lerp( box0_pos0 ,box0_pos1 ,i );
                mBoxs[1].mRtran.anchoredPosition3D = Vector3.Lerp( box1_pos0 ,box1_pos1 ,i );
                yield return new WaitForSeconds( 0.01f );
            }
            mBoxs[0].mRtran.anchoredPosition3D = box0_pos1;
            mBoxs[1].mRtran.anchoredPosition3D = box1_pos1;
            bg_loop = false;
            mAudioJiXie.Stop();

            mRtranSelect = UguiMaker.newGameObject( "mRtranSelect",transform ).GetComponent<RectTransform>();
            // This round spreads the candidates over width 1000 with 12 slots before six are drawn
            // at random.
            List<Vector3> fruits_item_pos = Common.PosSortByWidth( 1000.0f ,12 ,-291.0f );
            List<Vector2> poss = new List<Vector2>( );
            for ( int i = 0; i < fruits_item_pos.Count; ++i )
            {
                switch ( UnityEngine.Random.Range( 0 ,1000 ) % 3 )
                {
                    case 0:
                        poss.Add( new Vector2( fruits_item_pos[i].x ,fruits_item_pos[i].y ) );
                        break;
                    case 1:
                        poss.Add( new Vector2( fruits_item_pos[i].x ,fruits_item_pos[i].y + 50.0f ) );
                        break;
                    case 2:
                        poss.Add( new Vector2( fruits_item_pos[i].x ,fruits_item_pos[i].y + 100.0f ) );
                        break;
                }
            }
            List<RectTransform> fruits = new List<RectTransform>( );
            for ( int i = 0; i < 6; ++i )
            {
                int index = UnityEngine.Random.Range( 0 ,1000 ) % poss.Count;
                RectTransform item_rtran = UguiMaker.newGameObject( "rtran_fruit" ,mRtranSelect ).GetComponent<RectTransform>();
                item_rtran.anchoredPosition = poss[index] + GlobalParam.adjust_offset;
                poss.RemoveAt( index );
                fruits.Add( item_rtran );

                Image item_shadow = UguiMaker.newImage( "shadow",item_rtran,"public","shadow",false,LoadResourcesEnum.Ab );
                item_shadow.rectTransform.anchoredPosition = new Vector2( -11.0f ,-82.7f );
                item_shadow.rectTransform.sizeDelta = new Vector2( 110.0f ,36.0f );
                item_shadow.color = new Color( 0.0f ,0.0f ,0.0f ,0.3f );

                Image item_img = UguiMaker.newImage( "fruit",item_rtran,"fruitparty_sprite","fruit" + fruit_id.ToString(),false,LoadResourcesEnum.Ab );
                BoxCollider item_boxcollider = item_rtran.gameObject.AddComponent<BoxCollider>();
                item_boxcollider.size = new Vector3( 120.0f ,192.0f ,1.0f);
                item_boxcollider.center = new Vector3( -16.0f ,0.0f ,0.0f);
            }
            fruits.Sort( delegate ( RectTransform x ,RectTransform y )
            {
                if ( x.anchoredPosition.y > y.anchoredPosition.y )
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            } );
            for ( int i = 0; i < fruits.Count; ++i )
            {
                fruits[i].transform.SetSiblingIndex( i );
            }
            for ( float i = 0.0f; i < 1.0f; i += 0.08f )
            {
                float offset = 0.5f * Mathf.Sin( Mathf.PI * i );
                Vector3 scale = Vector3.Lerp( Vector3.zero ,Vector3.one ,i ) + new Vector3( offset ,offset ,0.0f );
                for ( int j = 0; j < fruits.Count; ++j )
                {
                    fruits[j].transform.localScale = scale;
                }
                yield return new WaitForSeconds( 0.01f );
            }
            for ( int i = 0; i < fruits.Count; ++i )
            {
                fruits[i].transform.localScale = Vector3.one;
            }
            // Input is enabled before the rule tip replays, so the player can drag while it plays.
            can_update = true;
            FruitPartyCtl.instance.mSound.PlayTipDefaultAb( "规则1" + ApkInfo.GetTipsLastName() ,1.0f ,true );
        }
        else
        {
            // Ending branch: the second box rides off, stopping early once it passes `gWidth +
            // 250`, then snaps to its end point.
            Vector3 box1_pos0 = mBoxs[1].transform.localPosition;
            Vector3 box1_pos1 = box1_pos0 + new Vector3( 2025 ,0.0f ,0.0f );
            bg_loop = true;
            mAudioJiXie.Play();
            for ( float i = 0.0f; i < 1.0f; i += 0.0068f )
            {
                mBoxs[1].mRtran.anchoredPosition3D = Vector3.Lerp( box1_pos0 ,box1_pos1 ,i );
                yield return new WaitForSeconds( 0.01f );
                if ( mBoxs[1].mRtran.anchoredPosition3D.x > Common.gWidth + 250 )
                {
                    break;
                }
            }
            mBoxs[1].mRtran.anchoredPosition3D = box1_pos1;
            bg_loop = false;
            mAudioJiXie.Stop();

            // The first box is parked far below the visible area.
            mBoxs[0].mRtran.anchoredPosition = new Vector2( 2012 ,-9999.0f );

            // Puts the second box at a fixed spot near the far right of the 3244-wide background,
            // which the pan below brings into view.
            mBoxs[1].mRtran.anchoredPosition = new Vector3( 2549 ,-335.0f + GlobalParam.adjust_offset.y );

            // Pans from the left edge to the right edge of the background; the factor sin(πi −
            // π/2)·0.5 + 0.5 eases in and out and equals 0.5 at i = 0.5.
            Vector3 pos0 = new Vector3( Common.gWidth * -0.5f ,0.0f );
            Vector3 pos1 = new Vector3( -3244.0f + Common.gWidth * 0.5f ,0.0f );
            for ( float i = 0.0f; i < 1.0f; i += 0.01f )
            {
                mRtranBg.anchoredPosition = Vector2.Lerp( pos0 ,pos1 ,Mathf.Sin( Mathf.PI * i - Mathf.PI * 0.5f ) * 0.5f + 0.5f );
                yield return new WaitForSeconds( 0.01f );
            }
            mRtranBg.anchoredPosition = pos1;

            FruitPartyCtl.instance.mSound.PlayTipDefaultAb( "有人拿走了1个" + ApkInfo.GetTipsLastName() ,1.0f ,false );

            GameObject prefab_thief = ResManager.GetPrefab( "fruitparty_prefab","thief" );
            // Thief and hand are created far off-screen and moved beside the box only after 0.1 s,
            // once the "Come" animation has started.
            SkeletonGraphic spine_thief = UguiMaker.InitGameObj( prefab_thief,mRtranBg,"thief",new Vector3( 9999f ,9999f ,0.0f ),Vector3.one ).GetComponent<SkeletonGraphic>();
            GameObject prefab_hand = ResManager.GetPrefab("fruitparty_prefab","hand");
            spine_hand = UguiMaker.InitGameObj(prefab_hand,mRtranBg,"hand",new Vector3(9999f ,9999f, 0.0f),Vector3.one).GetComponent<SkeletonGraphic>();
            // The thief is placed low in the sibling order, just above the first background child,
            // while the hand goes on top, so the stolen fruit under the hand draws above the box.
            spine_thief.transform.SetSiblingIndex(1);
            spine_hand.transform.SetAsLastSibling();
            spine_thief.AnimationState.SetAnimation(1,"Come",false);
            spine_hand.AnimationState.SetAnimation(1,"Come",false);
            yield return new WaitForSeconds( 0.1f );
            spine_thief.rectTransform.anchoredPosition = new Vector3( mBoxs[1].mRtran.anchoredPosition.x + 80.0f ,-401.0f + GlobalParam.adjust_offset.y );
            spine_hand.rectTransform.anchoredPosition = new Vector3( mBoxs[1].mRtran.anchoredPosition.x + 80.0f,-401.0f + GlobalParam.adjust_offset.y );

            yield return new WaitForSeconds( 0.5f );
            FruitPartyCtl.instance.mSound.PlayShortDefaultAb( "ef鬼奸笑" ,1.0f );

            yield return new WaitForSeconds( 0.8f );
            // The box hides one fruit at the moment the thief leaves, and `mFruitTou` below shows
            // that fruit in the hand.
            mBoxs[1].HideGuanka1Fruit();

            spine_thief.AnimationState.SetAnimation(1,"Out",false);
            spine_hand.AnimationState.SetAnimation(1,"Out",false);
            spine_thief.timeScale = 0.5f;
            spine_hand.timeScale = 0.5f;
            mFruitTou = UguiMaker.newImage( "mFruitTou",spine_hand.transform,"fruitparty_sprite","spine_fruit" + mBoxs[1].mdata_fruitid,true,LoadResourcesEnum.Ab );
            // Once this bone is found, `LateUpdate` starts moving `mFruitTou` with the hand every
            // frame.
            mBoneXiaoTouHand = spine_hand.Skeleton.FindBone( "shou" );

            // Twenty steps of 17 units move thief and hand 340 units to the right.
            for ( float i = 0.0f; i < 1.0f; i += 0.05f )
            {
                spine_thief.rectTransform.anchoredPosition += new Vector2( 17.0f ,0.0f );
                spine_hand.rectTransform.anchoredPosition += new Vector2( 17.0f ,0.0f );
                yield return new WaitForSeconds( 0.01f );
            }
            yield return new WaitForSeconds( 2.0f );
            FruitPartyCtl.instance.mSound.PlayTipDefaultAb( "9减1是8" + ApkInfo.GetTipsLastName() ,1.0f, false );
            yield return new WaitForSeconds( 3.5f );
            Vector3 _box1_pos0 = mBoxs[1].transform.localPosition;
            Vector3 _box1_pos1 = _box1_pos0 + new Vector3( 2025 ,0.0f ,0.0f );
            bg_loop = true;
            mAudioJiXie.Play();
            // Last conveyor move of the second box, without an early stop, followed by the scene
            // change.
            for ( float i = 0.0f; i < 1.0f; i += 0.0068f )
            {
                mBoxs[1].mRtran.anchoredPosition3D = Vector3.Lerp( _box1_pos0 ,_box1_pos1 ,i );
                yield return new WaitForSeconds( 0.01f );
            }
            bg_loop = false;
            mAudioJiXie.Stop();

            yield return new WaitForSeconds( 0.5f );

            FruitPartyCtl.instance.GotoScene( "guanka2");
        }
    }
    /// <summary>
    /// Plays the narration for a correct drop; `fruit_id` indexes `fruit_name_lst`, so it must be
    /// 0–3.
    /// </summary>
    public void PlayType0Tip( int fruit_id )
    {
        // Resets the top title's stored tip data before queuing the new clips.
        TopTitleCtl.instance.mSoundTipData.SetData( null );
        string[] fruit_name_lst = new string[] { "苹果" ,"梨" ,"橘子" ,"桃子" };
        if ( ApkInfo.IsChinese() )
        {
            // The Chinese sequence has four clips with the fruit name second; the other sequence
            // has five "_en" clips, each with its own 1.0 entry in the list that follows.
            FruitPartyCtl.instance.mSound.PlayTipListDefaultAb( new List<string> {"盒子里有8个",fruit_name_lst[fruit_id] ,"又装进一个" ,"8添上1是9"}
            ,new List<float> {1.0f ,1.0f ,1.0f ,1.0f} ,false );
        }
        else
        {
            FruitPartyCtl.instance.mSound.PlayTipListDefaultAb( new List<string> { "8_en" ,fruit_name_lst[fruit_id] + "_en" ,"盒子里有8个_en" ,"又装进一个_en" ,"8添上1是9_en" }
                , new List<float> { 1.0f ,1.0f ,1.0f ,1.0f ,1.0f } ,false );
        }
    }
    /// <summary>
    /// Returns a missed drop to a random ground height from -291 to -211, then restores its parent,
    /// shadow and collider and re-sorts draw order.
    /// </summary>
    IEnumerator TType0Reset( GameObject select )
    {
        Vector3 pos = new Vector3( select.transform.localPosition.x ,UnityEngine.Random.Range( -291 ,-210 ) ,0.0f );
        // Above -210 the fruit falls, with speed growing by 1 unit per tick; otherwise it rises
        // from 40 units per tick, gaining 1 each tick. Either loop stops before overshooting and
        // snaps to the target.
        if ( select.transform.localPosition.y > -210.0f )
        {
            Vector3 speed = Vector3.zero;
            while ( true )
            {
                Vector3 p = select.transform.localPosition + speed;
                if ( p.y < pos.y )
                {
                    break;
                }
                select.transform.localPosition = p;
                --speed.y;
                yield return new WaitForSeconds( 0.01f );
            }
            select.transform.localPosition = pos;
        }
        else if ( select.transform.localPosition.y < 210.0f )
        {
            Vector3 speed = new Vector3(0.0f ,40.0f ,0.0f);
            while ( true )
            {
                Vector3 p = select.transform.localPosition + speed;
                if ( p.y > pos.y )
                {
                    break;
                }
                select.transform.localPosition = p;
                ++speed.y;
                yield return new WaitForSeconds( 0.01f );
            }
            select.transform.localPosition = pos;
        }
        // Parenting back under `mRtranSelect` makes the fruit draggable and sortable again and
        // ties it to the round's cleanup.
        select.transform.SetParent( mRtranSelect );
        select.transform.Find("shadow").gameObject.SetActive(true);
        select.GetComponent<BoxCollider>().enabled = true;

        List<Transform> fruits = new List<Transform>( );
        for ( int i = 0; i < mRtranSelect.childCount; ++i )
        {
            fruits.Add( mRtranSelect.GetChild( i ) );
        }
        // Draw order is rebuilt from local y, the same top-to-bottom rule as at spawn, so the
        // returned fruit layers correctly among the others.
        fruits.Sort( delegate ( Transform x ,Transform y )
        {
            if ( x.localPosition.y > y.localPosition.y )
            {
                return -1;
            }
            else
            {
                return 1;
            }
        } );
        for ( int i = 0; i < fruits.Count; ++i )
        {
            fruits[i].transform.SetSiblingIndex( i );
        }
    }
}
