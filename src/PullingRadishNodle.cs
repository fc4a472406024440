/*
 * Fills one road tile either with a two-column grid of radish images or with a snow background and
 * a set of point images. setData stores the count, type, row and id, then lays out the children
 * according to the type and posRule. Scattered points are drawn without repeats from ten fixed
 * spots, and their parent is shifted so the group is centred on the tile. Every tile gets a 150 by
 * 150 collider and is scaled to 0.8.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PullingRadishNodle : MonoBehaviour
{
    public static PullingRadishNodle gSelect { get; set; }
    public int mNum { get; set; }
    public string mType { get; set; }
    public int mhang { get; set; }
    public int mRoadNodle { get; set; }

    /// <summary>
    /// Filled only in the "luobo" case, one entry per radish, in creation order.
    /// </summary>
    public List<Image> luobos = new List<Image>();



    void Start()
    {

    }

    void Update()
    {

    }

    BoxCollider2D mBox { get; set; }


    public void setData(int _num,string _type,int _hang,int _id, bool posRule)
    {
        mType = _type;
        mNum = _num;

        mhang = _hang;
        mRoadNodle = _id;



        Vector3 startPos = new Vector3(0, 0, 0);
        // Counts outside 3 to 8 keep the origin as the grid start.
        if (mNum == 3 || mNum == 4)
        {
            startPos = new Vector3(-38, 20, 0);
        }
        else if (mNum == 5 || mNum == 6)
        {
            startPos = new Vector3(-38, 35, 0);
        }
        else if (mNum == 7 || mNum == 8)
        {
            startPos = new Vector3(-38, 68, 0);
        }

        if (mType == "luobo")
        {


            for (int i = 0; i < mNum; i++)
            {
                Image mLuobo = UguiMaker.newImage("luobo_"+i, transform, "pullingradish_sprite", "luobo", true, LoadResourcesEnum.Ab);
                // Two columns 60 apart and rows 40 apart, e.g. i = 3 lands at startPos + (60,
                // -40).
                mLuobo.transform.localPosition = startPos + new Vector3((i % 2) * 60, (i / 2) * (-40), 0);
                luobos.Add(mLuobo);
            }
        }
        else
        {
            RawImage mBg = UguiMaker.newRawImage("bg", transform, "pullingradish_texture", "snow", true);


            // Ten candidate spots; with posRule false each is used once, so mNum cannot exceed
            // ten.
            List<Vector3> poss = new List<Vector3>() {
new Vector3(-2	,-6.9f	,0	),
new Vector3(9.8f	,20.6f	,0	),
new Vector3(3.9f	,45.2f	,0	),
new Vector3(49.2f	,12.7f	,0	),
new Vector3(45.3f	,-12.9f	,0	),
new Vector3(8.8f	,-31.6f	,0	),
new Vector3(-28.5f	,16.7f	,0	),
new Vector3(-36.4f	,42.3f	,0	),
new Vector3(40.4f	,42.3f	,0	),
new Vector3(-46.2f	,-10.9f	,0	)};
            if (mNum == 7 || mNum == 8)
            {
                // Overrides the earlier start for counts 7 and 8 in the point layout only.
                startPos = new Vector3(-30, 53, 0);
            }
            // x holds the running minimum and y the running maximum; the extreme starting values
            // are replaced by the first point.
            Vector2 tranX = new Vector2(1000, -1000);
            Vector2 tranY = new Vector2(1000, -1000);
            Transform mPoints = UguiMaker.newGameObject("tranPoint", transform).transform;
            for (int i = 0; i < mNum; i++)
            {
                Image pullPoint = UguiMaker.newImage("point_"+i, mPoints, "pullingradish_sprite", "point", true, LoadResourcesEnum.Ab);
                // Random.Range with ints excludes 1000, and the modulo keeps the index within the
                // remaining spots.
                int idx = Random.Range(0,1000) % poss.Count;
                if (posRule)
                {
                    pullPoint.transform.localPosition = startPos + new Vector3((i % 2) * 60, (i / 2) * (-30), 0);
                }
                else
                {
                    pullPoint.transform.localPosition = poss[idx];
                    // Removing the used spot prevents two points from sharing a position.
                    poss.RemoveAt(idx);

                    if (pullPoint.transform.localPosition.x < tranX.x)
                    {
                        tranX.x = pullPoint.transform.localPosition.x;
                    }
                    if (pullPoint.transform.localPosition.x > tranX.y)
                    {
                        tranX.y = pullPoint.transform.localPosition.x;
                    }

                    if (pullPoint.transform.localPosition.y < tranY.x)
                    {
                        tranY.x = pullPoint.transform.localPosition.y;
                    }
                    if (pullPoint.transform.localPosition.y > tranY.y)
                    {
                        tranY.y = pullPoint.transform.localPosition.y;
                    }
                }
            }
            if (!posRule)
            {
                // The container name stores the bounding-box centre of the points as text.
                mPoints.transform.name = new Vector3((tranX.x + tranX.y) * 0.5f, (tranY.x + tranY.y) * 0.5f, 0).ToString();
                // Moving the container by the negative centre centres the group, e.g. x from -46.2
                // to 49.2 gives a centre of 1.5, so the container moves to -1.5.
                mPoints.transform.localPosition = new Vector3((tranX.x + tranX.y) * -0.5f, (tranY.x + tranY.y) *- 0.5f, 0);
                     

            }
        }
        // Added in every case, after the children are built.
        mBox = base.gameObject.AddComponent<BoxCollider2D>();
        mBox.size = new Vector2(150, 150);

        transform.localScale = Vector3.one * 0.8f;

    }

   
}
