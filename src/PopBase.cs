using UnityEngine;

/// <summary>
/// 弹窗基类（PopUIManager 打开/关闭）。
/// </summary>
public abstract class PopBase : MonoBehaviour
{
    public abstract void Open();

    public abstract void Close();
}
