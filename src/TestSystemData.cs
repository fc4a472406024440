/*
 * Maps each test-system enum value to a class index, a level and a list of bundle paths. Get
 * builds a new object on every call and fills it from a fixed switch, so nothing is cached or
 * shared between calls. Each path list names the prefab bundles under prefab/ first, then the
 * sprite bundles under sprite/, whose names end in _sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestSystemData
{
    /// <summary>
    /// Get sets this to 0, 1 or 2; an enum value with no case leaves it at 0.
    /// </summary>
    public int mClass;
    /// <summary>
    /// The cases set this from 1 to 5; an enum value with no case leaves it at 0.
    /// </summary>
    public int mLevel;
    /// <summary>
    /// Get does not assign this field, so it keeps its default enum value.
    /// </summary>
    public TestSystemEnum mTestSystemEnum;
    /// <summary>
    /// Holds the bundle paths for the chosen test. It stays null when Get gets an enum value with
    /// no case, and iterating it would then throw.
    /// </summary>
    public List<string> m_ab_paths;

    /// <summary>
    /// Case names follow TestSystem{class}_{level}, and each case sets mClass and mLevel to those
    /// two digits; for example, TestSystem1_3 gives mClass 1 and mLevel 3. Because a new list is
    /// made on every call, a caller can change the list without affecting any other caller.
    /// </summary>
    public static TestSystemData Get(TestSystemEnum s)
    {
        TestSystemData t = new TestSystemData();
        switch (s)
        {
            // Class 0 levels 1 to 4 use bundles numbered from 3-L00 upward, where L is the level;
            // for example, level 1 lists 3-100 through 3-106 in both halves.
            case TestSystemEnum.TestSystem0_1:
                t.mClass = 0;
                t.mLevel = 1;
                t.m_ab_paths = new List<string>() { "prefab/3-100", "prefab/3-101", "prefab/3-102", "prefab/3-103", "prefab/3-104", "prefab/3-105", "prefab/3-106",
                    "sprite/3-100_sprite", "sprite/3-101_sprite", "sprite/3-102_sprite", "sprite/3-103_sprite", "sprite/3-104_sprite", "sprite/3-105_sprite", "sprite/3-106_sprite"
                };
                break;
            case TestSystemEnum.TestSystem0_2:
                t.mClass = 0;
                t.mLevel = 2;
                t.m_ab_paths = new List<string>() { "prefab/3-200", "prefab/3-201", "prefab/3-202","prefab/3-203", "prefab/3-204", "prefab/3-205",
                    "sprite/3-200_sprite", "sprite/3-201_sprite", "sprite/3-202_sprite","sprite/3-203_sprite", "sprite/3-204_sprite", "sprite/3-205_sprite"
                };
                break;
            case TestSystemEnum.TestSystem0_3:
                t.mClass = 0;
                t.mLevel = 3;
                t.m_ab_paths = new List<string>() { "prefab/3-300", "prefab/3-301", "prefab/3-302", "prefab/3-303", "prefab/3-304", "prefab/3-305", "prefab/3-306",
                    "sprite/3-300_sprite", "sprite/3-301_sprite", "sprite/3-302_sprite", "sprite/3-303_sprite", "sprite/3-304_sprite", "sprite/3-305_sprite", "sprite/3-306_sprite"
                };
                break;
            case TestSystemEnum.TestSystem0_4:
                t.mClass = 0;
                t.mLevel = 4;
                t.m_ab_paths = new List<string>() { "prefab/3-400", "prefab/3-401", "prefab/3-402","prefab/3-403", "prefab/3-404",
                    "sprite/3-400_sprite", "sprite/3-401_sprite", "sprite/3-402_sprite","sprite/3-403_sprite", "sprite/3-404_sprite"
                };
                break;
            // Level 5 uses the short names 3-1 to 3-13 and also reuses 3-304 from level 3, placed
            // after 3-6 in both halves, so one bundle can appear in more than one level's list.
            case TestSystemEnum.TestSystem0_5:
                t.mClass = 0;
                t.mLevel = 5;
                t.m_ab_paths = new List<string>()
                {
                    "prefab/3-1", "prefab/3-2", "prefab/3-3", "prefab/3-4", "prefab/3-5", "prefab/3-6", "prefab/3-304", "prefab/3-7", "prefab/3-8", "prefab/3-9", "prefab/3-10", "prefab/3-11", "prefab/3-12", "prefab/3-13",
                    "sprite/3-1_sprite", "sprite/3-2_sprite", "sprite/3-3_sprite", "sprite/3-4_sprite", "sprite/3-5_sprite", "sprite/3-6_sprite","sprite/3-304_sprite",
                    "sprite/3-7_sprite", "sprite/3-8_sprite", "sprite/3-9_sprite", "sprite/3-10_sprite", "sprite/3-11_sprite", "sprite/3-12_sprite", "sprite/3-13_sprite"
                };
                break;
            // Class 1 repeats the class 0 layout with the 4- prefix: levels 1 to 4 use 4-L00
            // upward, and level 5 uses 4-1 to 4-16.
            case TestSystemEnum.TestSystem1_1:
                t.mClass = 1;
                t.mLevel = 1;
                t.m_ab_paths = new List<string>() { "prefab/4-100", "prefab/4-101", "prefab/4-102", "prefab/4-103", "prefab/4-104",
                    "sprite/4-100_sprite","sprite/4-101_sprite", "sprite/4-102_sprite", "sprite/4-103_sprite", "sprite/4-104_sprite"
                };
                break;
            case TestSystemEnum.TestSystem1_2:
                t.mClass = 1;
                t.mLevel = 2;
                t.m_ab_paths = new List<string>() { "prefab/4-200", "prefab/4-201", "prefab/4-202", "prefab/4-203", "prefab/4-204", "prefab/4-205","prefab/4-206","prefab/4-207",
                    "sprite/4-200_sprite","sprite/4-201_sprite", "sprite/4-202_sprite", "sprite/4-203_sprite", "sprite/4-204_sprite","sprite/4-205_sprite","sprite/4-206_sprite","sprite/4-207_sprite"
                };
                break;
            case TestSystemEnum.TestSystem1_3:
                t.mClass = 1;
                t.mLevel = 3;
                t.m_ab_paths = new List<string>() { "prefab/4-300", "prefab/4-301", "prefab/4-302", "prefab/4-303", "prefab/4-304", "prefab/4-305",
                    "sprite/4-300_sprite", "sprite/4-301_sprite", "sprite/4-302_sprite", "sprite/4-303_sprite","sprite/4-304_sprite", "sprite/4-305_sprite"
                };
                break;
            case TestSystemEnum.TestSystem1_4:
                t.mClass = 1;
                t.mLevel = 4;
                t.m_ab_paths = new List<string>() { "prefab/4-400", "prefab/4-401", "prefab/4-402", "prefab/4-403", "prefab/4-404",
                    "sprite/4-400_sprite", "sprite/4-401_sprite", "sprite/4-402_sprite", "sprite/4-403_sprite", "sprite/4-404_sprite"
                };
                break;
            case TestSystemEnum.TestSystem1_5:
                t.mClass = 1;
                t.mLevel = 5;
                t.m_ab_paths = new List<string>()
                {
                    "prefab/4-1", "prefab/4-2", "prefab/4-3", "prefab/4-4", "prefab/4-5", "prefab/4-6", "prefab/4-7", "prefab/4-8", "prefab/4-9", "prefab/4-10", "prefab/4-11", "prefab/4-12", "prefab/4-13", "prefab/4-14", "prefab/4-15", "prefab/4-16",
                       "sprite/4-1_sprite",
                       "sprite/4-2_sprite", "sprite/4-3_sprite", "sprite/4-4_sprite", "sprite/4-5_sprite", "sprite/4-6_sprite", "sprite/4-7_sprite", "sprite/4-8_sprite", "sprite/4-9_sprite",
                       "sprite/4-10_sprite", "sprite/4-11_sprite", "sprite/4-12_sprite", "sprite/4-13_sprite", "sprite/4-14_sprite", "sprite/4-15_sprite", "sprite/4-16_sprite"
                        };
                break;

            // Class 2 does not follow the level-numbered pattern: level 1 mixes the 5-1xx bundles
            // with 5-202 and 5-307, while 5-105 sits in level 3.
            case TestSystemEnum.TestSystem2_1:
                t.mClass = 2;
                t.mLevel = 1;
                t.m_ab_paths = new List<string>()
                {
                    "prefab/5-100", "prefab/5-101", "prefab/5-102", "prefab/5-103", "prefab/5-104", "prefab/5-106", "prefab/5-107", "prefab/5-108",
                    "prefab/5-202","prefab/5-307",
                     "sprite/5-100_sprite", "sprite/5-101_sprite", "sprite/5-102_sprite", "sprite/5-103_sprite","sprite/5-104_sprite","sprite/5-106_sprite",
                    "sprite/5-107_sprite", "sprite/5-108_sprite","sprite/5-202_sprite","sprite/5-307_sprite"
                };
                break;
            // Here the prefab half includes 5-303 and the sprite half does not, so prefab and
            // sprite entries cannot be paired by position.
            case TestSystemEnum.TestSystem2_2:
                t.mClass = 2;
                t.mLevel = 2;
                t.m_ab_paths = new List<string>()
                {
                    "prefab/5-201", "prefab/5-205", "prefab/5-206", "prefab/5-207","prefab/5-300","prefab/5-301", "prefab/5-303",
                    "sprite/5-201_sprite", "sprite/5-205_sprite", "sprite/5-206_sprite","sprite/5-207_sprite","sprite/5-300_sprite","sprite/5-301_sprite"
                };
                break;
            case TestSystemEnum.TestSystem2_3:
                t.mClass = 2;
                t.mLevel = 3;
                t.m_ab_paths = new List<string>() { "prefab/5-302", "prefab/5-304", "prefab/5-305", "prefab/5-105", "prefab/5-203", "prefab/5-204", "prefab/5-208",
                    "sprite/5-302_sprite", "sprite/5-304_sprite", "sprite/5-305_sprite","sprite/5-105_sprite","sprite/5-203_sprite","sprite/5-204_sprite","sprite/5-208_sprite"};
                break;
            // Level 4 lists eight prefabs but only six sprites, and it takes 5-306 from the 300
            // range.
            case TestSystemEnum.TestSystem2_4:
                t.mClass = 2;
                t.mLevel = 4;
                t.m_ab_paths = new List<string>() { "prefab/5-400", "prefab/5-401", "prefab/5-403", "prefab/5-404", "prefab/5-405", "prefab/5-406", "prefab/5-407", "prefab/5-306",
                    "sprite/5-400_sprite", "sprite/5-401_sprite", "sprite/5-403_sprite", "sprite/5-404_sprite","sprite/5-405_sprite", "sprite/5-306_sprite" };
                break;
            // Level 5 lists prefabs 5-1 to 5-18 and sprites for all of them except 5-3 and 5-6.
            // The comma after the last entry is allowed in a collection initializer.
            case TestSystemEnum.TestSystem2_5:
                t.mClass = 2;
                t.mLevel = 5;
                t.m_ab_paths = new List<string>()
                {
                    "prefab/5-1", "prefab/5-2", "prefab/5-3", "prefab/5-4", "prefab/5-5", "prefab/5-6", "prefab/5-7", "prefab/5-8", "prefab/5-9", "prefab/5-10", "prefab/5-11", "prefab/5-12", "prefab/5-13", "prefab/5-14", "prefab/5-15",
                      "prefab/5-16",  "prefab/5-17", "prefab/5-18",
                    "sprite/5-1_sprite", "sprite/5-2_sprite", "sprite/5-4_sprite", "sprite/5-5_sprite", "sprite/5-7_sprite",
                    "sprite/5-8_sprite", "sprite/5-9_sprite", "sprite/5-10_sprite", "sprite/5-11_sprite", "sprite/5-12_sprite", "sprite/5-13_sprite","sprite/5-14_sprite",
                    "sprite/5-15_sprite", "sprite/5-16_sprite", "sprite/5-17_sprite", "sprite/5-18_sprite",
                };
                break;
        }
        // With no matching case, this returns an object with mClass and mLevel at 0 and m_ab_paths
        // null.
        return t;
    }
}
