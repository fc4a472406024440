/*
 * Keeps the most recently awakened instance in a static field so the static Destroy can remove
 * that object and clear the field. Calling Destroy with no instance registered does nothing.
 */
using UnityEngine;

/// <summary>
/// 游戏里的K宝形象，返回主页或结算时销毁
/// </summary>
public class KbadyCtl : MonoBehaviour
{
    private static KbadyCtl instance = null;

    void Awake()
    {
        instance = this;
    }

    public static void Destroy()
    {
        if (null != instance)
        {
            Object.Destroy(instance.gameObject);
            instance = null;
        }
    }
}
