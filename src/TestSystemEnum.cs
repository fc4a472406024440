/// <summary>
/// 测评枚举：TestSystem<年龄段>_<级别>。
/// </summary>
public enum TestSystemEnum
{
    /// <summary>
    /// Default numbering runs 0 to 14 with five levels per group, so TestSystem1_3 has value 7.
    /// </summary>
    TestSystem0_1,
    TestSystem0_2,
    TestSystem0_3,
    TestSystem0_4,
    TestSystem0_5,
    TestSystem1_1,
    TestSystem1_2,
    TestSystem1_3,
    TestSystem1_4,
    TestSystem1_5,
    TestSystem2_1,
    TestSystem2_2,
    TestSystem2_3,
    TestSystem2_4,
    TestSystem2_5,
}
