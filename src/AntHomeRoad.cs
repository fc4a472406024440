/*
 * Builds one road of the ant scene: setRoadData lays the road texture, fills the list of path
 * points for the road id and puts an ant spine at the start of that path, and antGoToHome later
 * hands the same points to the ant's moToEnd. setFlowerData instead lays a flower road texture and
 * a set of animated flowers, with layouts for ids 1 to 3. The road id stored by either setter
 * picks the path, the speed value and the flower layout, so it must be set before antGoToHome or
 * getFlowerPoss reads it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AntHomeRoad : MonoBehaviour
{
    List<Vector3> points = new List<Vector3>();
    public AntHomeRoad()
    {
    }
    private int mFlowerId { get; set; }
    private int mRoadId { get; set; }

    public RawImage RoadBg { get; set; }
    // Use this for initialization
    private void Start()
    {
    }
    /// <summary>
    /// Path in the road's local space, filled by setRoadPoss; its first point is the ant's starting
    /// place and the whole list is the route passed to moToEnd.
    /// </summary>
    public List<Vector3> mRoadPoss { get; set; }

    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// The ant created by setRoadData; antGoToHome and the two play methods use it, so setRoadData
    /// must run first.
    /// </summary>
    public AntHomeSpine spine { get; set; }

    public void setRoadData(int _roadId)
    {
        mRoadId = _roadId;
        string roadName = "road_" + mRoadId;
        RoadBg = UguiMaker.newRawImage("bg", transform, "anthome_texture", roadName);
        RoadBg.rectTransform.sizeDelta = new Vector2(RoadBg.rectTransform.sizeDelta.x, RoadBg.rectTransform.sizeDelta.y * 1f);
        setRoadPoss();
        // Adds AntHomeSpine to the object returned for the ant prefab, then parents it under this
        // road 20 units below the first path point at 0.45 scale and starts it idle.
        spine = ResManager.GetPrefab("anthome_prefab", "ant").AddComponent<AntHomeSpine>();
        UguiMaker.InitGameObj(spine.gameObject, transform, "ant", mRoadPoss[0] + new Vector3(0, -20, 0), Vector3.one * 0.45f);
        spine.setData("ant");
        spine.SetSpineName();
        spine.PlayIdle();
    }

    public void playSpineErr()
    {

        spine.PlaySuc();
    }
    public void playSuc()
    {
        spine.PlayErr();
    }


    public void antGoToHome()
    {
        // Per-road third argument for moToEnd: 4 for road 1, 3.4 for road 3, 3.7 for road 6 and 3
        // for every other id; road 4's branch sets the same 3 as the default.
        float suodu = 3;
        if (mRoadId == 6)
        {
            suodu = 3.7f;
        }
        else if (mRoadId == 1)
        {
            suodu = 4F;
        }
        else if (mRoadId == 3)
        {
            suodu = 3.4f;
        }
        else if (mRoadId == 4)
        {
            suodu = 3;
        }

        // Null is passed as the second argument, and mRoadPoss must already have been filled by
        // setRoadData for this road.
        spine.moToEnd(mRoadPoss, null, suodu);
    }

    void setRoadPoss()
    {
        // Only ids 1 to 7 have a path; any other id leaves mRoadPoss as it was, which is null on a
        // road that has not been given one.
        switch (mRoadId)
        {
            // Every path starts at x = −434, and its x values rise point by point to a last point
            // between 473 and 500, so the route always runs left to right; the y values give the
            // bends and stay within about ±46.
            case 1:
                mRoadPoss = new List<Vector3>
                {
                     new Vector3(-434, 2, 0) ,
                     new Vector3(-373, 4, 0) ,
                     new Vector3(-296, 4, 0) ,
                     new Vector3(-221, 4, 0) ,
                    new Vector3(-141, 5, 0) ,
                    new Vector3(-66, 4, 0) ,
                    new Vector3(2, 4, 0) ,
                     new Vector3(71, 2, 0),
                     new Vector3(145, 2, 0),
                     new Vector3(234, 4, 0),
                     new Vector3(331, 2, 0),
                    new Vector3(488, -12, 0) 
                };
                break;
            // Road 2 has fifteen points, dipping to −46 and climbing to 32 as the path waves
            // twice.
            case 2:
                mRoadPoss = new List<Vector3>
                {
                    new Vector3(-434,13,0),
                    new Vector3(-400,  -5,0),
                     new Vector3(-342,  -30,0),
                     new Vector3( -285, -46,0),
                     new Vector3(-226,  -40,0),
                     new Vector3( -173, -20,0),
                     new Vector3(-123,  12,0),
                      new Vector3(-65,  32,0),
                    new Vector3(0, 0,0),
                    new Vector3(58,-23,0) ,
                    new Vector3(128,  -37,0),
                    new Vector3(207,-22,0),
                    new Vector3(274, 3,0) ,
                     new Vector3(352, 22,0),
                    new Vector3(473,   32,0)
                };
                break;
            // Road 3 rises to 41 just left of centre and falls to −40 at its end.
            case 3:
                mRoadPoss = new List<Vector3>
                {
                    new Vector3(-434 ,-28,0),
                     new Vector3(-373,  -20,0)  ,
                     new Vector3(  -290  ,-2,0),
                     new Vector3(    -206,  23,0)  ,
                      new Vector3(    -121,  41,0)  ,
                       new Vector3(    -35,  40,0)  ,
                    new Vector3(    48  ,22,0),
                    new Vector3(     115  ,  3,0)  ,
                        new Vector3(   188  ,  -18,0),
                    new Vector3(     261  , -32,0),
                    new Vector3(     334  , -37,0),
                            new Vector3(     476  ,-40, 0) 
                };
                break;
            // Road 4 crosses y = 0 several times, swinging between 26 and −24.
            case 4:
                mRoadPoss = new List<Vector3>
                {
                    new Vector3(-434  ,2,0),
                    new Vector3( -384 ,18,0) ,
                     new Vector3(   -315  ,26,0) ,
                    new Vector3(     -256  ,15,0) ,
                    new Vector3(     -187  ,-5,0) ,
                     new Vector3(    -108  ,  -24,0) ,
                    new Vector3(     -46  , 2,0) ,
                     new Vector3(7  ,  26,0) ,
                    new Vector3(     84  ,  7,0) ,
                     new Vector3(   148  ,  -18,0) ,
                     new Vector3(   212  ,  -20,0),
                     new Vector3(   274  ,  0,0),
                     new Vector3(   331  ,  7,0) ,
                     new Vector3(   401  ,  -13,0) ,
                    new Vector3(479  , -9,0) 
                };
                break;
            case 5:
                mRoadPoss = new List<Vector3>
                {
                    new Vector3(-434 ,2,0),
                      new Vector3(    -393, 2,0),
                    new Vector3(    -327 , -7,0) ,
                    new Vector3(    -260 , -18,0),
                    new Vector3(     -192,  -29,0),
                    new Vector3(     -121 , -38,0),
                     new Vector3(    -55 ,   -33,0),
                     new Vector3(    11 ,   -11,0),
                     new Vector3(    82 ,7,0) ,
                     new Vector3(    154  ,  20,0),
                    new Vector3(     225 ,  27,0),
                    new Vector3(     285 ,  29,0),
                    new Vector3(     415 ,  9,0),
                     new Vector3(    488  ,-27,0) 
                };
                break;
            case 6:
                mRoadPoss = new List<Vector3>
                {
                    new Vector3(-434 ,  -8,0) ,
                    new Vector3(     -401 ,-4,0),
                     new Vector3(    -333 ,  -9,0),
                     new Vector3(     -271 , -9,0),
                     new Vector3(    -201 , -16,0) ,
                     new Vector3(    -128 ,  -24,0),
                     new Vector3(     -44 , -27,0),
                     new Vector3(     22 ,  -26,0),
                     new Vector3(     80  ,-15,0) ,
                     new Vector3(     159 ,-15,0),
                     new Vector3(    234 , -15,0) ,
                     new Vector3(    313 , -2,0),
                    new Vector3(     384   ,9,0) ,
                     new Vector3(   476  , 6,0) 
                };
                break;
            // Road 7 is the longest path at seventeen points and ends at x = 500.
            case 7:
                mRoadPoss = new List<Vector3>
                {
                    new Vector3(-434 ,3,0),
                     new Vector3(     -393 , -12,0) ,
                     new Vector3(     -327 , -32,0) ,
                     new Vector3(   -264  ,  -25,0),
                       new Vector3(     -206 , -3,0),
                    new Vector3(     -149,   8,0),
                    new Vector3(  -90  , -13,0) ,
                     new Vector3(  -30, -32,0),
                    new Vector3(     27,   -33,0) ,
                    new Vector3(  85 , -8,0) ,
                        new Vector3(     146, 7,0),
                        new Vector3(     207 , -7,0) ,
                            new Vector3(     269 , -23,0) ,
                            new Vector3(     329 , -15,0) ,
                        new Vector3(    383, -2,0) ,
                     new Vector3(    443 ,2,0),
                    new Vector3(500, -20,0) 
                };
                break;
            default:
                break;
        }
    }

    public void setFlowerData(int _roadId, int _flowerId)
    {
        // Overwrites mRoadId as well, so calling this after setRoadData changes the id that
        // antGoToHome reads.
        mFlowerId = _flowerId;
        mRoadId = _roadId;
        string roadName = "flower_road_" + mRoadId;
        RawImage flower_road = UguiMaker.newRawImage(roadName, transform, "anthome_texture", roadName);

        // The counts equal the lengths of getFlowerPoss's lists: 9 for road 1, 8 for road 2 and 13
        // for road 3; road 2's branch repeats the default 8.
        int flowerCount = 8;
        if (mRoadId == 1)
        {
            flowerCount = 9;
        }
        else if (mRoadId == 2)
        {
            flowerCount = 8;
        }
        else if (mRoadId == 3)
        {
            flowerCount = 13;
        }
        List<Vector3> flowerPoss = getFlowerPoss();

        // Each flower gets the same flower id and starts playing at once, so all of them step
        // through their frames together.
        for (int i = 0; i < flowerCount; i++)
        {
            AntHomeFlower flower = UguiMaker.newGameObject("flower_" + i, transform).AddComponent<AntHomeFlower>();
            flower.setData(mFlowerId);
            flower.transform.localPosition = flowerPoss[i];
            flower.play();
        }

    }

    /// <summary>
    /// Fixed flower spots in local space for roads 1 to 3; any other id returns an empty list.
    /// </summary>
    List<Vector3> getFlowerPoss()
    {
        List<Vector3> poss = new List<Vector3>();
        switch (mRoadId)
        {
            // Road 1: nine flowers 100 apart from x = −400 to 400, alternating between y = 7 and y
            // = −7.
            case 1:
                poss = new List<Vector3>
                {
                   new Vector3(-400, 7,0),
                    new Vector3(  -300, -7,0)  ,
                     new Vector3(  -200, 7,0)  ,
                     new Vector3(  -100, -7,0)  ,
                    new Vector3(  0, 7,0),
                    new Vector3( 100, -7,0) ,
                     new Vector3(200, 7,0),
                     new Vector3(300, -7,0),
                     new Vector3(400, 7,0)
                };
                break;
            // Road 2: eight flowers 120 apart from x = −400 to 440, alternating between y = −40
            // and y = 27.
            case 2:
                poss = new List<Vector3>
                {
                    new Vector3(-400 , -40,0),
                    new Vector3(-280,  27,0)  ,
                     new Vector3(   -160,   -40,  0)    ,
                      new Vector3(  -40,  27 ,0)  ,
                    new Vector3(80   ,-40,0),
                      new Vector3(  200, 27,0),
                    new Vector3( 320 ,-40,0) ,
                     new Vector3( 440 ,   27,0) 
                };
                break;
            // Road 3: x runs from −400 to 400 in steps of 100; even hundreds hold one flower at y
            // = 13 and odd hundreds a pair at 54 and −27, which gives 5 + 8 = 13 flowers.
            case 3:
                poss = new List<Vector3>
                {
                   new Vector3(-400,  13,0),
                     new Vector3( -300 ,   54,0)  ,
                     new Vector3(     -300,   -27,0)  ,
                     new Vector3(-200 ,  13,0)  ,
                      new Vector3(    -100  ,    54,0)  ,
                       new Vector3(    -100 ,     -27,0)  ,
                       new Vector3(   0  ,  13,0)  ,
                             new Vector3(   100  ,   54,0) ,
                                 new Vector3(   100 ,  -27,0)  ,
                     new Vector3(   200  , 13,0) ,
                     new Vector3(    300  ,54,0)  ,
                    new Vector3(     300  , -27,0) ,
                     new Vector3(     400,13,0) ,
                };
                break;
            default:
                break;
        }

        return poss;
    }

}
