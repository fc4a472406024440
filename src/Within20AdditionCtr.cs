/// <summary>
/// 凑十法（一）：凑十法（二）的控制器，从第一关（演示后三轮十格框凑十）开始，第二关小狗沿算式路回家；
/// 路牌 RoadEq_2、小狗 WinSpineCtr_2 即 RoadEq、WinSpineCtr，报给 Within20AdditionCtr.mtransform
/// </summary>
public class Within20AdditionCtr : Within20AdditionCtr_2 {
	protected override int firstGuanka { get { return 1; } }
	protected override string dogBundle { get { return "within20addition_prefab"; } }
	protected override System.Action replay { get { return reGame; } }
}
