/*
 * Moves work from other threads onto Unity's main thread: callers store callbacks by key, and
 * Update swaps them out under a lock each frame and invokes them there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnityServerCallback
{
    public Action<string> _func;
    public string _param;

    public UnityServerCallback(Action<string> _func, string _param)
    {
        this._func = _func;
        this._param = _param;
    }

    public void Invoke()
    {
        if (_func == null)
            return;

        // A null or empty parameter skips the call, so a callback queued with no payload never
        // runs.
        if (string.IsNullOrEmpty(_param))
            return;

        this._func(_param);

    }

}

public class ServerRuner : MonoBehaviour
{

    private Dictionary<string, UnityServerCallback> _actions = new Dictionary<string, UnityServerCallback>();
    List<UnityServerCallback> _currentActions = new List<UnityServerCallback>();

    static ServerRuner _current;
    public static ServerRuner Current
    {
        get
        {
            return _current;
        }
    }

    void Awake()
    {
        _current = this;
    }

    /// <summary>
    /// Relies on Awake having set the current instance first; a newer entry under an existing key
    /// replaces one not yet drained, so only the latest callback per key runs.
    /// </summary>
    public static void QueueOnMainThread(string key, UnityServerCallback _action)
    {
        lock (Current._actions)
        {
            if (Current._actions.ContainsKey(key))
                Current._actions[key] = _action;
            else
                Current._actions.Add(key, _action);
        }

    }

    void Update()
    {
        lock (_actions)
        {
            _currentActions.Clear();
            _currentActions.AddRange(_actions.Values);
            _actions.Clear();
        }
        for (int i = 0; i < _currentActions.Count; i++)
        {
            _currentActions[i].Invoke();
        }
    }

}
