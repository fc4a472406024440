/*
 * Holds fixed layouts for four maze maps and hands out copies of their points. GetMap builds the
 * whole table through NewMap the first time it is called and falls back to bg_1_1 for unknown
 * names. Each map has a start position, an exit and two lanes of five points. Each road is the
 * start position followed by its lane. Every lane point is recorded as a lock position, and every
 * point except each lane's first is recorded as a shown lock. The public getters return new lists,
 * so callers can change them without touching the table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 迷宫大冒险的地图数据：每张地图（bg_1_1、bg_1_2 第一关，bg_2_1、bg_2_2 第二关）有上下两条路，
/// 每条路从起点出发，第一个路点不显示锁，后面4个显示锁（花）；另一条路上显示的锁就是干扰项。
/// </summary>
public static class AdventureMapInfo
{
    class MapInfo
    {
        public Vector3 rolePos;
        public Vector3 exitPos;
        public List<Vector3> poss = new List<Vector3>();
        public List<Vector3> showPoss = new List<Vector3>();
        public List<List<Vector3>> roads = new List<List<Vector3>>();
    }

    static Dictionary<string, MapInfo> gMaps;

    /// <summary>
    /// 按起点、上路、下路的坐标建一张地图：路上第0个点是不显示的拐点
    /// </summary>
    static MapInfo NewMap(Vector3 role, Vector3 exit, Vector3[] up, Vector3[] down)
    {
        MapInfo map = new MapInfo();
        map.rolePos = role;
        map.exitPos = exit;
        // The up lane is processed first, so road 0 is the up road and road 1 the down road, and
        // poss and showPoss list up points before down points.
        foreach (Vector3[] lane in new Vector3[][] { up, down })
        {
            // Putting the start position first gives each road six points. For example, bg_1_1
            // road 0 runs from (-600,-20) through (-470,130) to (320,120).
            List<Vector3> road = new List<Vector3>() { role };
            for (int i = 0; i < lane.Length; i++)
            {
                road.Add(lane[i]);
                map.poss.Add(lane[i]);
                // Skipping index 0 leaves 8 shown locks out of the 10 positions on each map.
                if (i > 0)
                    map.showPoss.Add(lane[i]);
            }
            map.roads.Add(road);
        }
        return map;
    }

    static MapInfo GetMap(string map)
    {
        if (null == gMaps)
        {
            gMaps = new Dictionary<string, MapInfo>();
            gMaps.Add("bg_1_1", NewMap(new Vector3(-600, -20, 0), new Vector3(520, -330, 0),
                new Vector3[] { new Vector3(-470, 130, 0), new Vector3(-280, 170, 0), new Vector3(-80, 130, 0), new Vector3(120, 170, 0), new Vector3(320, 120, 0) },
                new Vector3[] { new Vector3(-470, -170, 0), new Vector3(-280, -210, 0), new Vector3(-80, -170, 0), new Vector3(120, -210, 0), new Vector3(320, -160, 0) }));
            gMaps.Add("bg_1_2", NewMap(new Vector3(-600, 0, 0), new Vector3(520, -250, 0),
                new Vector3[] { new Vector3(-460, 150, 0), new Vector3(-260, 120, 0), new Vector3(-60, 170, 0), new Vector3(140, 120, 0), new Vector3(340, 150, 0) },
                new Vector3[] { new Vector3(-460, -150, 0), new Vector3(-260, -120, 0), new Vector3(-60, -180, 0), new Vector3(140, -130, 0), new Vector3(340, -170, 0) }));
            gMaps.Add("bg_2_1", NewMap(new Vector3(-600, -40, 0), new Vector3(530, -160, 0),
                new Vector3[] { new Vector3(-450, 120, 0), new Vector3(-250, 160, 0), new Vector3(-50, 120, 0), new Vector3(150, 160, 0), new Vector3(350, 110, 0) },
                new Vector3[] { new Vector3(-450, -190, 0), new Vector3(-250, -230, 0), new Vector3(-50, -190, 0), new Vector3(150, -230, 0), new Vector3(350, -190, 0) }));
            gMaps.Add("bg_2_2", NewMap(new Vector3(-600, -20, 0), new Vector3(560, -110, 0),
                new Vector3[] { new Vector3(-440, 140, 0), new Vector3(-240, 110, 0), new Vector3(-40, 160, 0), new Vector3(160, 110, 0), new Vector3(360, 150, 0) },
                new Vector3[] { new Vector3(-440, -170, 0), new Vector3(-240, -140, 0), new Vector3(-40, -200, 0), new Vector3(160, -150, 0), new Vector3(360, -190, 0) }));
        }
        MapInfo info;
        if (!gMaps.TryGetValue(map, out info))
            info = gMaps["bg_1_1"];
        return info;
    }

    /// <summary>
    /// 随机选一条路
    /// </summary>
    public static AdventureCtr.RoadInfo getRandomRoadInfo(string map)
    {
        MapInfo info = GetMap(map);
        // Random.Range with int arguments returns 0 to 999; taken modulo 2 roads, that gives 500
        // values for each road.
        int road = Random.Range(0, 1000) % info.roads.Count;
        // The road is copied, so whoever moves along it cannot change the stored table. The exit
        // position is not part of the road.
        return new AdventureCtr.RoadInfo(road, new List<Vector3>(info.roads[road]));
    }

    /// <summary>
    /// 地图上所有锁的位置
    /// </summary>
    public static List<Vector3> getGetMapPoss(string map)
    {
        return new List<Vector3>(GetMap(map).poss);
    }

    /// <summary>
    /// 显示出来的锁的位置
    /// </summary>
    public static List<Vector3> getGetMapShowLockPoss(string map)
    {
        return new List<Vector3>(GetMap(map).showPoss);
    }

    public static Vector3 getRolePos(string map)
    {
        return GetMap(map).rolePos;
    }

    public static Vector3 getExitPos(string map)
    {
        return GetMap(map).exitPos;
    }
}
