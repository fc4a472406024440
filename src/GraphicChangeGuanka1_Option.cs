/*
 * Builds and lays out one clickable figure from a GraphicChangeGuanka1.Data value: a square or
 * tall rectangle with one or two dots and one or two legs attached on one of four sides. Create
 * assembles the child images and a transparent button under a parent and stores the data. Start,
 * or any later Flush call, reads shape, leg_num, dot_num and leg_type to size the shape, show or
 * hide the second leg and dot, rotate the legs and place every part around the shape. A click is
 * passed to GraphicChangeCtl.instance.mCtlGuanka1.callbackClk with this option as its argument,
 * and CanClk switches clicking on and off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each instance owns its child images. The coordinates in Flush treat the shape as sitting at
/// (0,0), because nothing here ever moves the shape image.
/// </summary>
public class GraphicChangeGuanka1_Option : MonoBehaviour {

    public static GraphicChangeGuanka1_Option gSelect;

    /// <summary>
    /// RectTransform of the option's root object, cached in Create.
    /// </summary>
    public RectTransform mRtran;
    /// <summary>
    /// The body sprite; Flush changes only its size.
    /// </summary>
    public Image img_shape;
    /// <summary>
    /// Flush never hides index 0. Index 1 is shown only when leg_num is 2.
    /// </summary>
    public Image[] img_legs = new Image[2];
    /// <summary>
    /// Flush never hides index 0. Index 1 is shown only when dot_num is 2.
    /// </summary>
    public Image[] img_dots = new Image[2];
    /// <summary>
    /// The description last applied. Start lays the option out from it, and callbackClk can read it
    /// through the option it receives.
    /// </summary>
    public GraphicChangeGuanka1.Data mData;
    /// <summary>
    /// Invisible hit area laid over the figure and shifted toward the side the legs are on.
    /// </summary>
    public Button mBtn;

    /// <summary>
    /// Builds the object tree but does not lay it out. Layout happens in Start through Flush, or
    /// earlier if the caller calls Flush. If data is null, Start skips layout.
    /// </summary>
    public static GraphicChangeGuanka1_Option Create(GraphicChangeGuanka1.Data data,Transform _parent)
    {
        // Adds the component to a new child of _parent named "option"; every part created below
        // hangs under this object.
        GraphicChangeGuanka1_Option ret = UguiMaker.newGameObject("option", _parent).AddComponent<GraphicChangeGuanka1_Option>();
        ret.mRtran = ret.GetComponent<RectTransform>();
        // Filled type lets fillAmount crop the sprite. Nothing here changes the fill settings, so
        // the sprite draws whole.
        ret.img_shape = UguiMaker.newImage("shape", ret.transform, "graphicchange_sprite", "guanka1_zheng");
        ret.img_shape.type = Image.Type.Filled;
        // Both legs use the same sprite. Flush decides whether the second one is visible.
        ret.img_legs[0] = UguiMaker.newImage("img_legs0", ret.transform, "graphicchange_sprite", "guanka1_tiao");
        ret.img_legs[1] = UguiMaker.newImage("img_legs1", ret.transform, "graphicchange_sprite", "guanka1_tiao");
        // With the pivot at the left middle, each leg grows outward from its anchored point and
        // rotates around that end. A leg's anchoredPosition is therefore the point where it joins
        // the shape or a dot.
        ret.img_legs[0].rectTransform.pivot = new Vector2(0, 0.5f);
        ret.img_legs[1].rectTransform.pivot = new Vector2(0, 0.5f);
        // Both dots share one sprite; dot_num in Flush decides whether the second is visible.
        ret.img_dots[0] = UguiMaker.newImage("img_dots0", ret.transform, "graphicchange_sprite", "guanka1_yuan");
        ret.img_dots[1] = UguiMaker.newImage("img_dots1", ret.transform, "graphicchange_sprite", "guanka1_yuan");
        ret.mData = data;
        // The button is created last, so it is the last sibling. In uGUI that puts it on top,
        // where it receives the clicks.
        ret.mBtn = UguiMaker.newButton("mBtn", ret.transform, "public", "white");
        // The hit area is a fixed 180x260 for every shape. Flush moves it but never resizes it.
        ret.mBtn.image.rectTransform.sizeDelta = new Vector3(180, 260);
        // No tint or sprite swap on press, so the overlay stays invisible when clicked.
        ret.mBtn.transition = Selectable.Transition.None;
        // Alpha 0 hides the white sprite while the image still works as the click target.
        ret.mBtn.image.color = new Color(1, 1, 1, 0);
        // Create is the only place this listener is added, so each click reaches OnClkBtn once.
        ret.mBtn.onClick.AddListener(ret.OnClkBtn);

        // Flush has not run yet at this point, so the returned option is not laid out.
        return ret;
    }
	// Use this for initialization
	void Start () {
        // Options made through Create still hold their data, so they lay themselves out before
        // their first Update. A null mData leaves the parts unpositioned until someone calls
        // Flush.
        if(mData != null)
        {
            Flush(mData);
        }
	}
    /// <summary>
    /// Rebuilds the whole layout from data and can be called again at any time to turn the option
    /// into another figure. data must not be null, since its fields are read straight away. Parts
    /// that end up hidden keep whatever positions they had before.
    /// </summary>
    public void Flush(GraphicChangeGuanka1.Data data)
    {
        // Stored first, so the leg_num and dot_num checks below read the same object as data.
        mData = data;
        // The object name spells out the four fields, for example "shape=2 leg_num=1 leg_type=3
        // dot_num=2", which makes each option easy to identify in the hierarchy.
        gameObject.name = "shape=" + data.shape + " leg_num=" + data.leg_num + " leg_type=" + data.leg_type + " dot_num=" + data.dot_num;
        // shape 1 is an 82x82 square, so every edge is 41 px from the centre.
        if(data.shape == 1)
        {
            img_shape.rectTransform.sizeDelta = new Vector2(82, 82);
        }
        else
        {
            // Any other shape value gets an 82x164 rectangle. Its half-height is 82, which is why
            // the shape 2 branches use 2*halfSolid vertically but plain halfSolid sideways.
            img_shape.rectTransform.sizeDelta = new Vector2(82, 164);
        }

        // leg_type names the side the legs stick out from: 1 top, 2 left, 3 bottom, 4 right. The
        // hit area is nudged 50 px toward that side; any other value leaves it where it was.
        switch(data.leg_type)
        {
            case 1:
                mBtn.image.rectTransform.anchoredPosition = new Vector3(0, 50);
                break;
            case 2:
                mBtn.image.rectTransform.anchoredPosition = new Vector3(-50, 0);
                break;
            case 3:
                mBtn.image.rectTransform.anchoredPosition = new Vector3(0, -50);
                break;
            case 4:
                mBtn.image.rectTransform.anchoredPosition = new Vector3(50, 0);
                break;
        }
        // Only the second leg and the second dot are toggled. One of each is therefore always
        // present, and any count other than 2 behaves as 1 here.
        img_legs[1].gameObject.SetActive(mData.leg_num == 2);
        img_dots[1].gameObject.SetActive(mData.dot_num == 2);

        // Before rotation a leg extends along +x from its pivot. 90*leg_type gives 90 (up), 180
        // (left), 270 (down) and 360 (right), matching the sides used above. Both legs get the
        // same angle, so paired legs run parallel.
        img_legs[0].transform.localEulerAngles = new Vector3(0, 0, 90 * data.leg_type);
        img_legs[1].transform.localEulerAngles = new Vector3(0, 0, 90 * data.leg_type);

        // 41 is half the 82 px shape width. 20 is the step used both to push a dot off an edge and
        // to space paired parts either side of the centre line.
        float halfSolid = 41;
        float dotSz = 20;
        // The switches nest by shape, then leg_num, then dot_num, then leg_type. Each leaf sets
        // only the parts that are active. A value that matches no case leaves every position from
        // an earlier call untouched.
        switch (data.shape)
        {
            case 1:
                #region
                switch (data.leg_num)
                {
                    // One leg: where it goes depends on how many dots share the side.
                    case 1:
                        #region
                        switch (data.dot_num)
                        {
                            // One dot, one leg: the dot sits just outside the edge, and the leg
                            // starts one step further out, so shape, dot and leg form a line.
                            case 1:
                                #region
                                switch (data.leg_type)
                                {
                                    case 1:
                                        #region
                                        // Example: the dot is at y = 41+20 = 61 and the leg base
                                        // at 61+20 = 81. The leg is rotated 90 degrees, so it
                                        // rises from there.
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(0, halfSolid + dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(0, halfSolid + dotSz + dotSz);
                                        break;
                                        #endregion
                                    case 2:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz, 0);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz - dotSz, 0);
                                        break;
                                        #endregion
                                    case 3:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(0, -halfSolid - dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(0, -halfSolid - dotSz - dotSz);
                                        break;
                                    #endregion
                                    case 4:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz, 0);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz + dotSz, 0);
                                        break;
                                        #endregion
                                }
                                break;
                                #endregion
                            // Two dots, one leg: the dots sit 20 px either side of the centre
                            // line, and the leg starts right at the edge between them.
                            case 2:
                                #region
                                switch (data.leg_type)
                                {
                                    case 1:
                                        #region
                                        // The dots land at (-20,61) and (20,61); the leg starts at
                                        // (0,41) on the top edge.
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-dotSz, halfSolid + dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(+dotSz, halfSolid + dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(0, halfSolid);
                                        break;
                                        #endregion
                                    case 2:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz, -dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz, +dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-halfSolid, 0);
                                        // Left side: dots at (-61,-20) and (-61,20). The leg joins
                                        // the edge at (-41,0) and points left after its 180 degree
                                        // turn.
                                        break;
                                        #endregion
                                    case 3:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-dotSz, -halfSolid - dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(+dotSz, -halfSolid - dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(0, -halfSolid);
                                        break;
                                    #endregion
                                    case 4:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2( halfSolid + dotSz, -dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2( halfSolid + dotSz, +dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(halfSolid, 0);
                                        break;
                                        #endregion
                                }
                                break;
                                #endregion
                        }
                        break;
                        #endregion
                    // Two legs: they are spaced 20 px either side of the centre line of the chosen
                    // side.
                    case 2:
                        #region
                        switch (data.dot_num)
                        {
                            // One dot, two legs: the single dot is centred outside the edge, and
                            // both legs start at the edge, one on each side of it.
                            case 1:
                                #region
                                switch (data.leg_type)
                                {
                                    case 1:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(0, halfSolid + dotSz);
                                        // The legs start at (-20,41) and (20,41), with the dot at
                                        // (0,61) between them.
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-dotSz, halfSolid);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(+dotSz, halfSolid);
                                        break;
                                        #endregion
                                    case 2:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz, 0);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-halfSolid, +dotSz);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(-halfSolid, -dotSz);
                                        break;
                                        #endregion
                                    case 3:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(0, -halfSolid - dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-dotSz, -halfSolid);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(+dotSz, -halfSolid);
                                        break;
                                    #endregion
                                    case 4:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz, 0);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(+halfSolid, +dotSz);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(+halfSolid, -dotSz);
                                        break;
                                        #endregion
                                }
                                break;
                                #endregion
                            // Two dots, two legs: each leg continues outward from the dot on its
                            // side of the centre line, starting two steps beyond the edge.
                            case 2:
                                #region
                                switch (data.leg_type)
                                {
                                    case 1:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-dotSz, halfSolid + dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(+dotSz, halfSolid + dotSz);
                                        // The left dot at (-20,61) carries a leg from (-20,81);
                                        // the right pair mirrors it at x = +20.
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-dotSz, halfSolid+dotSz+dotSz);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(+dotSz, halfSolid + dotSz + dotSz);
                                        break;
                                        #endregion
                                    case 2:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz, -dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(-halfSolid-dotSz, +dotSz);
                                        // On this side leg 0 is paired with dot 1, since both sit
                                        // at y = +20.
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-halfSolid-dotSz-dotSz, +dotSz);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(-halfSolid-dotSz-dotSz, -dotSz);
                                        break;
                                        #endregion
                                    case 3:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-dotSz, -halfSolid-dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(+dotSz, -halfSolid - dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-dotSz, -halfSolid - dotSz-dotSz);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(+dotSz, -halfSolid - dotSz - dotSz);
                                        break;
                                    #endregion
                                    case 4:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz, -dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz, +dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz + dotSz, +dotSz);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz + dotSz, -dotSz);
                                        break;
                                        #endregion
                                }
                                break;
                                #endregion
                        }
                        break;
                        #endregion
                }
                break;
                #endregion
            // Tall shape: the top and bottom edges are 2*halfSolid = 82 from the centre, while the
            // left and right edges stay at 41. Only leg_type 1 and 3 therefore differ from the
            // square's numbers.
            case 2:
                #region
                switch (data.leg_num)
                {
                    case 1:
                        #region
                        switch (data.dot_num)
                        {
                            case 1:
                                #region
                                switch (data.leg_type)
                                {
                                    case 1:
                                        #region
                                        // Example: the dot is at y = 82+20 = 102 and the leg base
                                        // at 122, compared with 61 and 81 on the square.
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(0, 2*halfSolid + dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(0, 2*halfSolid + dotSz + dotSz);
                                        break;
                                        #endregion
                                    case 2:
                                        #region
                                        // Side placements equal the square's, because the tall
                                        // shape is still 82 wide.
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz, 0);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz - dotSz, 0);
                                        break;
                                        #endregion
                                    case 3:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(0, -2*halfSolid - dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(0, -2*halfSolid - dotSz - dotSz);
                                        break;
                                    #endregion
                                    case 4:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz, 0);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz + dotSz, 0);
                                        break;
                                        #endregion
                                }
                                break;
                                #endregion
                            case 2:
                                #region
                                switch (data.leg_type)
                                {
                                    case 1:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-dotSz, 2*halfSolid + dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(+dotSz, 2*halfSolid + dotSz);
                                        // The leg starts at (0,82) on the tall shape's top edge,
                                        // between two dots at y = 102.
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(0, 2*halfSolid);
                                        break;
                                        #endregion
                                    case 2:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz, -dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz, +dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-halfSolid, 0);
                                        break;
                                        #endregion
                                    case 3:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-dotSz, -2*halfSolid - dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(+dotSz, -2*halfSolid - dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(0, -2*halfSolid);
                                        break;
                                    #endregion
                                    case 4:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz, -dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz, +dotSz);
                                        // The right-side values match the square's leg_type 4
                                        // case, since the width is unchanged.
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(halfSolid, 0);
                                        break;
                                        #endregion
                                }
                                break;
                                #endregion
                        }
                        break;
                    #endregion
                    // These are the same four patterns as the square's two-leg branch, with
                    // vertical offsets taken from the 82 px half-height.
                    case 2:
                        #region
                        switch (data.dot_num)
                        {
                            case 1:
                                #region
                                switch (data.leg_type)
                                {
                                    case 1:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(0, 2 * halfSolid + dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-dotSz, 2 * halfSolid);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(+dotSz, 2 * halfSolid);
                                        break;
                                        #endregion
                                    case 2:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz, 0);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-halfSolid, +dotSz);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(-halfSolid, -dotSz);
                                        break;
                                        #endregion
                                    case 3:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(0, -2 * halfSolid - dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-dotSz, -2 * halfSolid);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(+dotSz, -2 * halfSolid);
                                        break;
                                    #endregion
                                    case 4:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz, 0);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(+halfSolid, +dotSz);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(+halfSolid, -dotSz);
                                        break;
                                        #endregion
                                }
                                break;
                                #endregion
                            case 2:
                                #region
                                switch (data.leg_type)
                                {
                                    case 1:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-dotSz, 2 * halfSolid + dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(+dotSz, 2 * halfSolid + dotSz);
                                        // The legs start at y = 82+40 = 122, one above each dot at
                                        // x = -20 and x = +20.
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-dotSz, 2 * halfSolid + dotSz + dotSz);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(+dotSz, 2 * halfSolid + dotSz + dotSz);
                                        break;
                                        #endregion
                                    case 2:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz, -dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz, +dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz - dotSz, +dotSz);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(-halfSolid - dotSz - dotSz, -dotSz);
                                        break;
                                        #endregion
                                    case 3:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(-dotSz, -2 * halfSolid - dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(+dotSz, -2 * halfSolid - dotSz);
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(-dotSz, -2 * halfSolid - dotSz - dotSz);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(+dotSz, -2 * halfSolid - dotSz - dotSz);
                                        break;
                                    #endregion
                                    case 4:
                                        #region
                                        img_dots[0].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz, -dotSz);
                                        img_dots[1].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz, +dotSz);
                                        // Right side: the dots are at x = 41+20 = 61 and the legs
                                        // start at x = 81, at y = +20 and -20, pointing right.
                                        img_legs[0].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz + dotSz, +dotSz);
                                        img_legs[1].rectTransform.anchoredPosition = new Vector2(+halfSolid + dotSz + dotSz, -dotSz);
                                        break;
                                        #endregion
                                }
                                break;
                                #endregion
                        }
                        break;
                        #endregion
                }
                break;
                #endregion
        }
    }
    /// <summary>
    /// Passes this option to GraphicChangeCtl.instance.mCtlGuanka1.callbackClk. Both
    /// GraphicChangeCtl.instance and its mCtlGuanka1 must be set when a click arrives.
    /// </summary>
    public void OnClkBtn()
    {
        GraphicChangeCtl.instance.mCtlGuanka1.callbackClk(this);
    }
    /// <summary>
    /// Enables or disables the Button component itself. A disabled Button receives no click events,
    /// so OnClkBtn stops firing while the invisible image and the figure stay on screen.
    /// </summary>
    public void CanClk(bool _canClk)
    {
        mBtn.enabled = _canClk;
    }
}
