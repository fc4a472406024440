/*
 * Serves fixed screen-coordinate tables for maps 2, 3 and 4: four marker points per road with
 * matching rotation values, three extra "Err" points per map with their rotations, the longer
 * point sequence each road follows, and one dog position. The class keeps no state, so its getters
 * can be called in any order on any instance, and each call builds a new list. Maps and roads are
 * picked by plain equality tests, so any map other than 2–4 or road other than 1–3 falls through
 * to a default: an empty list from the position getters, null from the rotation getters and
 * Vector3.zero from getDogPos. Every vector has z = 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class Within20MapInfo_2
    {
    /// <summary>
    /// Nothing to set up; all data is built inside the getters.
    /// </summary>
    public Within20MapInfo_2()
    {
    }


    /// <summary>
    /// Returns four marker points for the road, and each point's index matches a value at the same
    /// index in getMapRoadPosRotation for that map and road. Example: map 3, road 2 gives
    /// (-146,-11,0) at index 1, which pairs with rotation 0 there.
    /// </summary>
    public List<Vector3> getMapRoadPos(int map,int road)
    {
        // Starts as an empty list, so an unknown map or road returns an empty list rather than
        // null and callers can iterate it without a null check.
        List<Vector3> vList = new List<Vector3>();
        if (map == 2)
        {
            // The road tests are separate ifs rather than else-ifs; road can equal only one value,
            // so at most one assignment runs.
            if (road == 1)
                vList = new List<Vector3>() { new Vector3(-346, 227,0) , new Vector3(43, 240, 0), new Vector3(353,171,0), new Vector3(485, -81,0)};
            if (road == 2)
                vList = new List<Vector3>() { new Vector3(-431,47,0), new Vector3(-99, -7, 0), new Vector3(189,16,0), new Vector3(362, -144, 0)};
            if (road == 3)
                vList = new List<Vector3>() { new Vector3(-582,22,0),new Vector3(-399, -264,0), new Vector3(-29,-317,0),new Vector3(328, -265, 0)};
        }
        else if (map == 3)
        {
            if (road == 1)
                vList = new List<Vector3>() { new Vector3(-339, 209, 0), new Vector3(56, 256, 0), new Vector3(404, 171, 0), new Vector3(530, -58, 0) };
            if (road == 2)
                vList = new List<Vector3>() { new Vector3(-438, 31, 0), new Vector3(-146, -11, 0), new Vector3(194, 28, 0), new Vector3(376, -90, 0)  };
            if (road == 3)
                vList = new List<Vector3>() { new Vector3(-555, -36, 0), new Vector3(-369, -254, 0), new Vector3(-40, -281, 0), new Vector3(332, -265, 0) };
        }
        else if (map == 4)
        {
            if (road == 1)
                vList = new List<Vector3>() { new Vector3(-411, 222, 0), new Vector3(-2, 274, 0), new Vector3(373, 240, 0), new Vector3(463, 25, 0) };
            if (road == 2)
                vList = new List<Vector3>() { new Vector3(-416, 76, 0), new Vector3(-137, 58, 0), new Vector3(86, 27, 0), new Vector3(294, -94, 0) };
            if (road == 3)
                vList = new List<Vector3>() { new Vector3(-586, 4, 0), new Vector3(-473, -244, 0), new Vector3(-124, -297, 0), new Vector3(229, -243, 0) };
        }

        return vList;
    }


    /// <summary>
    /// Gives one value per point of getMapRoadPos, in the same order; every map 2–4 and road 1–3
    /// entry holds four values, matching the four points.
    /// </summary>
    public List<float> getMapRoadPosRotation(int map, int road)
    {
        // Unlike the position getters, this starts as null, so an unknown map or road returns null
        // and a caller that indexes or iterates the result must check it first.
        List<float> vList = null;
        if (map == 2)
        {
            if (road == 1)
                vList = new List<float>() { 0, 0, 330, 270 };
            if (road == 2)
                vList = new List<float>() { 320, 0, 0, 320 };
            if (road == 3)
                vList = new List<float>() { 280, 330, 0, 0 };
        }
        else if (map == 3)
        {
            if (road == 1)
                vList = new List<float>() { 10, 0, 330, 250};
            if (road == 2)
                vList = new List<float>() { 330, 0, 330, 330 };
            if (road == 3)
                vList = new List<float>() { 280, 350, 0, 0 };
        }
        else if (map == 4)
        {
            if (road == 1)
                vList = new List<float>() { 10, 0, 330, 250 };
            if (road == 2)
                vList = new List<float>() { 330, 0, 330, 330 };
            if (road == 3)
                vList = new List<float>() { 250, 330, 0, 0 };
        }

        return vList;
    }

    /// <summary>
    /// Three points per map, kept apart from the road markers; getMapErrRotation holds the values
    /// read alongside them.
    /// </summary>
    public List<Vector3> getMapErrRoadPos(int map)
    {
        List<Vector3> vList = new List<Vector3>();
        if (map == 2)
        {
            vList = new List<Vector3>() { new Vector3(-407, -83, 0), new Vector3(-216, -180, 0),new Vector3(101, -153, 0) };
        }
        else if (map == 3)
        {
            vList = new List<Vector3>() { new Vector3(-220, 101, 0), new Vector3(-400 , -110, 0), new Vector3(-27, -137, 0) };
        }
        else if (map == 4)
        {
            vList = new List<Vector3>() { new Vector3(324, 106, 0), new Vector3(-368, -129, 0), new Vector3(-65, -99, 0) };
        }
        return vList;
    }

    /// <summary>
    /// Returns null for any map other than 2–4.
    /// </summary>
    public List<float> getMapErrRotation(int map)
    {
        List<float> vList = null;
        if (map == 2)
        {
            // Maps 2 and 3 give three values each, one per point of getMapErrRoadPos.
            vList = new List<float>() { 20, 300, 40 };
        }
        else if (map == 3)
        {
            vList = new List<float>() { 330, 30, 270};
        }
        else if (map == 4)
        {
            vList = new List<float>() { 280, 310, 0, 0 };
        }
        return vList;
    }



    /// <summary>
    /// Returns the full ordered path of a road, denser than the four markers of getMapRoadPos.
    /// Lengths differ per road, from 12 points (map 4, road 2) to 17 (map 2 road 3, map 4 road 3),
    /// so callers should use Count rather than a fixed size.
    /// </summary>
    public List<Vector3> getRoadPos(int map, int road)
    {
        List<Vector3> vList = new List<Vector3>();
        if (map == 2)
        {
            // All three map 2 roads end on the same point, (624,-239,0), so they converge there;
            // maps 3 and 4 end their roads at nearby but distinct points.
            if (road == 1)
                vList = new List<Vector3>() {  new Vector3(-455,195,0),  new Vector3(-363,223,0),  new Vector3(-267,245,0),  new Vector3(-162,251,0),  new Vector3(-10,255,0),  new Vector3(105,236,0),  new Vector3(220,210,0),  new Vector3(334,172,0),
                                                new Vector3(424,127,0), new Vector3(481,57,0), new Vector3(487,-67,0), new Vector3(509,-162,0),  new Vector3(624,-239,0) };

            if (road == 2)
                vList = new List<Vector3>() { new Vector3(-477,105,0), new Vector3(-407,38,0), new Vector3(-328,-9,0), new Vector3(-238,-25,0), new Vector3(-121,-16,0), new Vector3(-25,7,0), new Vector3(70,22,0), new Vector3(166,19,0),
                                                new Vector3(242,-22,0), new Vector3(309,-89,0), new Vector3(369,-149,0), new Vector3(468,-197,0),  new Vector3(624,-239,0) };
            if (road == 3)
                vList = new List<Vector3>() { new Vector3(-584,50,0), new Vector3(-574,-20,0), new Vector3(-550,-102,0), new Vector3(-508,-178,0), new Vector3(-434,-230,0),new Vector3(-367,-282,0),
                                               new Vector3(-276,-315,0), new Vector3(-189,-322,0), new Vector3(-106,-322,0), new Vector3(-15,-313,0), new Vector3(93,-298,0), new Vector3(182,-285,0), new Vector3(265,-274,0),
                                               new Vector3(350,-263,0), new Vector3(448,-254,0), new Vector3(521,-241,0), new Vector3(624,-239,0)};
        }
        else if (map == 3)
        {
            // This path turns back in x: it reaches 547, drops to 474, then heads out again to
            // 624.
            if (road == 1)
                vList = new List<Vector3>() { new Vector3(-446,175,0), new Vector3(-334, 213, 0), new Vector3(-226,236,0), new Vector3(-121,248,0), new Vector3(-16,251,0),
                                                new Vector3(89,258,0), new Vector3(201,242,0), new Vector3(318,213,0),
                                                new Vector3(407,169,0), new Vector3(487,130,0), new Vector3(547,60,0), new Vector3(547,-29,0), new Vector3(509,-108,0), 
                                                new Vector3(474,-188,0), new Vector3(547,-229,0), new Vector3(624,-239,0) };

            if (road == 2)
                vList = new List<Vector3>() { new Vector3(-500,80,0), new Vector3(-423,29,0), new Vector3(-334,-6,0), new Vector3(-235,-22,0), new Vector3(-127,-6,0),
                                                new Vector3(22,13,0), new Vector3(134,35,0), new Vector3(223,19,0), new Vector3(293,-28,0), new Vector3(369,-67,0),
                                                new Vector3(427,-124,0), new Vector3(484,-184,0), new Vector3(544,-235,0),
                                                new Vector3(614,-254,0) };
            if (road == 3)
                vList = new List<Vector3>() { new Vector3(-571,63,0), new Vector3(-563,-22,0), new Vector3(-543,-102,0), new Vector3(-504,-169,0), new Vector3(-434,-219,0), new Vector3(-354,-243,0),
                                                new Vector3(-269,-263,0), new Vector3(-178,-269,0), new Vector3(-70,-272,0), new Vector3(59,-261,0), new Vector3(174,-256,0), new Vector3(274,-263,0),
                                                new Vector3(369,-256,0), new Vector3(450,-230,0), new Vector3(519,-209,0), new Vector3(606,-259,0)};
        }
        else if (map == 4)
        {
            if (road == 1)
                vList = new List<Vector3>() { new Vector3(-461,207,0), new Vector3(-366, 229, 0), new Vector3(-271,245,0), new Vector3(-140,267,0), new Vector3(-10,274,0), new Vector3(137,277,0), new Vector3(258,261,0), new Vector3(385,236,0),
                                                 new Vector3(474,181,0), new Vector3(475,93,0), new Vector3(455,0,0), new Vector3(411,-80,0), new Vector3(414,-162,0), new Vector3(493,-207,0), new Vector3(598,-245,0)};

            if (road == 2)
                vList = new List<Vector3>() { new Vector3(-468,83,0), new Vector3(-376,54,0), new Vector3(-264,54,0), new Vector3(-150,51,0), new Vector3(-45,45,0), new Vector3(60,32,0), new Vector3(156,-3,0), new Vector3(232,-57,0),
                                                 new Vector3(315,-108,0), new Vector3(395,-153,0), new Vector3(468,-204,0), new Vector3(633,-236,0)};
            if (road == 3)
                vList = new List<Vector3>() { new Vector3(-591,39,0), new Vector3(-608,-52,0), new Vector3(-595,-135,0), new Vector3(-554,-200,0), new Vector3(-482,-250,0), new Vector3(-402,-269,0), new Vector3(-311,-285,0),
                                                 new Vector3(-224,-291,0), new Vector3(-117,-295,0), new Vector3(15,-263,0), new Vector3(106,-248,0), new Vector3(204,-252,0), new Vector3(302,-217,0), new Vector3(382,-152,0),
                                                new Vector3(458,-187,0), new Vector3(528,-239,0), new Vector3(613,-269,0)};
        }

        return vList;
    }


    /// <summary>
    /// Each listed map gives the same point, (-558,131,0).
    /// </summary>
    public Vector3 getDogPos(int map)
    {
        // Stays as the result for any map that is not 2, 3 or 4.
        Vector3 vec = Vector3.zero;
        switch (map)
        {
            case 2:
                vec = new Vector3(-558, 131, 0);
                break;
            case 3:
                vec = new Vector3(-558, 131, 0);
                break;
            case 4:
                vec = new Vector3(-558, 131, 0);
                break;
        }
        return vec;
    }




}
