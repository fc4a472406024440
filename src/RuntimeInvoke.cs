/*
 * Owns one hidden object, kept across scene loads, that runs delayed calls as coroutines. From
 * Update it calls every bound callback once per elapsed second with a running count.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 常驻的隐藏物体：延时调用，以及每秒一次的计时回调（回调参数是开始计时以来的秒数）
/// </summary>
public class RuntimeInvoke : MonoBehaviour
{
    static RuntimeInvoke instance = null;
    public static RuntimeInvoke Get()
    {
        if (null == instance)
        {
            GameObject obj = new GameObject("RuntimeInvoke");
            obj.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(obj);
            instance = obj.AddComponent<RuntimeInvoke>();
        }
        return instance;
    }

    /// <summary>
    /// delay秒后调用
    /// </summary>
    public static void InvokePlay(float delay, Action callback)
    {
        RuntimeInvoke ri = Get();
        ri.StartCoroutine(ri.TInvoke(delay, callback));
    }
    IEnumerator TInvoke(float delay, Action callback)
    {
        // WaitForSeconds uses scaled time, so the delay stretches when Time.timeScale is below 1.
        yield return new WaitForSeconds(delay);
        if (null != callback)
            callback();
    }

    List<Action<int>> m_bounds = new List<Action<int>>();
    float m_time = 0;
    /// <summary>
    /// Counts seconds since this object was created; UnBoundAll resets neither it nor m_time.
    /// </summary>
    int m_second = 0;

    /// <summary>
    /// 加一个每秒调用一次的回调
    /// </summary>
    public void Bound(Action<int> callback)
    {
        if (null != callback)
            m_bounds.Add(callback);
    }
    /// <summary>
    /// 去掉全部每秒回调
    /// </summary>
    public void UnBoundAll()
    {
        m_bounds.Clear();
    }

    void Update()
    {
        m_time += Time.deltaTime;
        // The loop catches up after a long frame: a deltaTime of 2.3 fires the callbacks twice and
        // carries 0.3 forward.
        while (m_time >= 1f)
        {
            m_time -= 1f;
            m_second++;
            // Iterating a copy lets a callback call Bound or UnBoundAll without disturbing this
            // pass.
            Action<int>[] temp = m_bounds.ToArray();
            for (int i = 0; i < temp.Length; i++)
            {
                temp[i](m_second);
            }
        }
    }
}
