/// <summary>
/// 凑十法（二）的路牌：即 RoadEq（报给 Within20AdditionCtr.mtransform，即 Within20AdditionCtr_2 的实例）；
/// 死路路牌用三参数 setData。
/// </summary>
public class RoadEq_2 : RoadEq {
	public void setData (int map, float angle, int maxNum) {
		setData (map, angle, maxNum, false, 0);
	}
}
