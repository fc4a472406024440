using UnityEngine;

/// <summary> 第三关的检查按钮：从 initPos 缓动到 tarPos（进场与退场），移动同 KSShape。 </summary>
public class KSBtn : KSShape
{
}
