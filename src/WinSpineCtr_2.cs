/// <summary>
/// 凑十法（二）的小狗：即 WinSpineCtr；走路和 Idle 循环，其它动作播一次后回到 Idle
/// </summary>
public class WinSpineCtr_2 : WinSpineCtr {
	public void PlaySpine(string name){
		PlaySpine (name, name == "Idle" || name == "Walk");
	}
}
