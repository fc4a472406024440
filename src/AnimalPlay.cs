/*
 * Drives one animal's on-screen show with a Spine SkeletonGraphic. Init caches the skeleton and
 * adds a sound player, then runs an eased flight from a start point to a target while the idle
 * animation loops. PlaySuccess and PlayFail replace the idle with a reaction clip on track 2 and
 * play a sound. AnimalFlyOff sends the animal to a random point and destroys it three seconds
 * later. Clip names come from switching on the GameObject's name, so two families of animals share
 * these methods. Init must run first, because the other entry points use the skeleton, sound
 * player and child position it sets up.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using System.Collections.Generic;

//小动物的演出脚本
public class AnimalPlay : MonoBehaviour
{
    private bool isFlyingoff;
    private SkeletonGraphic skg
    {
        get;
        set;
    }
    /// <summary>
    /// Counts completions on track 0; every fourth one triggers an idle variant.
    /// </summary>
    private int number
    {
        get;
        set;
    }

    /// <summary>
    /// Local position of child 0, captured in Init and reused by AnimalFlyOff to place the child it
    /// activates or clones.
    /// </summary>
    private Vector3 dragonFlyInit
    {
        get;
        set;
    }

    private static Dictionary<string, int> dql;

    private static Dictionary<string, int> dqm;

    private static Dictionary<string, int> dqn;

    private static Dictionary<string, int> dqo;

    private SoundManager soundMgr
    {
        get;
        set;
    }

    //初始化
    public void Init(Vector3 _initPos, Vector3 _targetPos)
    {
        // Read before anything moves, so AnimalFlyOff can later put the child back at this spot.
        var dragonfly = transform.GetChild(0);
        dragonFlyInit = dragonfly.localPosition;
        if (skg == null)
        {
            skg = GetComponent<SkeletonGraphic>();
        }
        if (soundMgr == null)
        {
            soundMgr = gameObject.AddComponent<SoundManager>();
        }
        dragonfly.gameObject.AddComponent<DragonFlyCtrl>();
        // The animation coroutine only subscribes its handler and ends at once; the flight
        // coroutine runs over many frames.
        StartCoroutine(AnimalAnimationCtrl());
        StartCoroutine(AnimalFly(_initPos, _targetPos, true));
    }

    //动物飞出脚本
    System.Collections.IEnumerator AnimalFly(Vector3 _initP, Vector3 _tarP, bool _destroy = false)
    {
        soundMgr.PlayShort("littleanimalfriends_sound", "kenter", 0.1f);
        int _number = UnityEngine.Random.Range(101, 1001) % 10;
        // k is the depth of the downward dip along the path.
        var k = Common.GetRandNumber(200, 500);
        var posTemp = _initP;
        Vector3 _tarPos = Vector3.zero;
        transform.localPosition = _initP;
        // A 0.001 s wait ends on the next frame at the earliest, so each step below lasts about
        // one frame.
        WaitForSeconds wf = new WaitForSeconds(0.001f);
        // About 50 steps of 0.02. Progress eases out with sin(π/2·i), so i=0.5 is 0.707 of the
        // way. Meanwhile sin(π·i) lowers y by up to k at the midpoint and returns it to zero at
        // the end.
        for (float i = 0; i <= 1; i += 0.02f)
        {
            var offset = Mathf.Sin(Mathf.PI / 2 * i);
            posTemp = Vector3.Lerp(_initP, _tarP, offset);
            var shakeOffset = Mathf.Sin((Mathf.PI) * i);
            _tarPos = new Vector3(posTemp.x, posTemp.y - shakeOffset * k, 0);
            // Runs within a single frame, lerping toward _tarPos again and again; at the last j
            // (0.96) v≈0.995, so the position lands almost on the step's point.
            for (float j = 0; j <= 1; j += 0.08f)
            {
                var v = Mathf.Sin((Mathf.PI / 2) * j);
                transform.localPosition = Vector3.Lerp(transform.localPosition, _tarPos, v);
            }
            yield return wf;
        }
        var tr = transform.GetChild(0);
        // Only Init's call passes true; the fly-off flight does not fade.
        if (_destroy)
        {
            float alpha = 0;
            var img = tr.GetComponent<Image>();
            for (float j = 0; j <= 1; j += 0.08f)
            {
                // alpha equals cos(π/2·j), going from 1 at j=0 to about 0.06 at j=0.96 over about
                // 13 frames; the loop stops short of zero, so the assignment after it makes the
                // image fully transparent.
                alpha = Mathf.Sin(Mathf.PI / 2 + (Mathf.PI / 2) * j);
                img.color = new Color32(255, 255, 255, (byte)(alpha * 255));
                yield return wf;
            }
            img.color = new Color32(255, 255, 255, 0);
        }
    }

    //动画控制逻辑
    System.Collections.IEnumerator AnimalAnimationCtrl()
    {
        var idle_default = GetDefaultIdleName();
        // Looping on track 0 makes Complete fire once per loop.
        skg.AnimationState.SetAnimation(0, idle_default, true);
        skg.AnimationState.Complete += (_state, _index, _l) =>
        {
            // The index is the track, so only track 0 loops are counted.
            if (_index == 0)
            {
                number++;
                if (number == 4)
                {
                    number = 0;
                    var anim_name = GetIdleAnimationName();
                    // The one-shot variant plays on track 1 over the looping idle with no delay;
                    // the handler added next sets track 0 idle again whenever any track completes.
                    skg.AnimationState.AddAnimation(1, anim_name, false, 0);
                    skg.AnimationState.Complete += (state, index, l) =>
                    {
                        skg.AnimationState.SetAnimation(0, idle_default, true);
                    };
                }
            }
        };
        yield break;
    }

    //动物最后飞回去(消失)
    public System.Collections.IEnumerator AnimalFlyOff(bool _isAllFly=false)
    {
        Transform tr = null;
        GameObject _obj = null;
        // The loop does not break, so the last inactive child found is kept.
        for (int i = 0; i < transform.childCount; i++)
        {
            tr = transform.GetChild(i);
            if (!tr.gameObject.activeSelf)
            {
                _obj = tr.gameObject;
            }
        }
        // When every child is active, child 0 is cloned instead.
        if (_obj == null)
        {
            tr = transform.GetChild(0);
            _obj = GameObject.Instantiate(tr.gameObject);
        }
        _obj.SetActive(true);
        UguiMaker.InitGameObj(_obj, transform, "dragonfly", dragonFlyInit, _obj.transform.localScale);
        var df = _obj.GetComponent<DragonFlyCtrl>();
        if (df == null)
        {
            df = _obj.AddComponent<DragonFlyCtrl>();
        }
        tr.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        float minR = -1200;
        float maxR = 1200;
        float min_Y = 300;
        float max_Y = 1500;
        // For example, randomx=500 lies inside (-1100,1100), so min_Y becomes 700 and y ranges
        // over 700..1500; randomx=1150 keeps min_Y at 300 and caps max_Y at 800.
        float randomx = UnityEngine.Random.Range(minR, maxR);
        if(randomx>-1100&&randomx<1100)
        {
            min_Y = 700;
        }
        else
        {
            max_Y = 800;
        }
        // A single fly-off narrows x to -400..500 and raises min_Y to 1000.
        if(!_isAllFly)
        {
            minR = -400;
            maxR = 500;
            min_Y = 1000;
            randomx = UnityEngine.Random.Range(minR, maxR);
        }
        var randomY = UnityEngine.Random.Range(min_Y, max_Y);
        // Mirrors the animal around y when the target lies to its right.
        if (randomx > transform.localPosition.x)
        {
            transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        // Target height is min_Y, such as 700 or 1000 in the cases above.
        Vector3 _targetPos = new Vector3(randomx, min_Y, 0);
        // Stops the entry flight if it is still running, so two flights don't both write
        // localPosition.
        StopAllCoroutines();
        StartCoroutine(AnimalFly(transform.localPosition, _targetPos));
        // At 60 fps the roughly 50-frame flight takes under a second, well inside the 3 s before
        // destruction.
        Destroy(gameObject, 3f);
        yield break;
    }

    //成功动画控制
    public void PlaySuccess(bool _playmusic=true)
    {
        var idle_default = GetDefaultIdleName();
        var anim_name = GetSuccessName();
        // Clearing tracks 0 and 1 stops the idle and any queued variant, so track 2 shows alone.
        skg.AnimationState.ClearTrack(0);
        skg.AnimationState.ClearTrack(1);
        // The sound name is the lowercased GameObject name plus "yes"; "Bee" gives "beeyes".
        string _str = this.name.ToLower() + "yes";
        soundMgr.PlayShort("littleanimalfriends_sound", _str, 0.2f);
        // With _playmusic false the success clip loops, and the method returns without restoring
        // idle.
        skg.AnimationState.SetAnimation(2, anim_name, !_playmusic);
        if (!_playmusic)
        {
            return;
        }
        skg.AnimationState.Complete += (_state, _index, l) =>
        {
            skg.AnimationState.SetAnimation(0, idle_default, true);
        };
    }

    //失败动画控制
    public void PlayFail()
    {
        var idle_default = GetDefaultIdleName();
        var anim_name = GetFailName();
        skg.AnimationState.ClearTrack(0);
        skg.AnimationState.ClearTrack(1);
        string _str = this.name.ToLower() + "no";
        soundMgr.PlayShort("littleanimalfriends_sound", _str, 0.1f);
        skg.AnimationState.SetAnimation(2, anim_name, false);
        // Idle resumes on track 0 once the fail clip completes.
        skg.AnimationState.Complete += (_state, _index, _l) =>
        {
            skg.AnimationState.SetAnimation(0, idle_default, true);
        };
    }

    //获取默认待机动画名称
    string GetDefaultIdleName()
    {
        string _name = string.Empty;
        // Names must match exactly, including case; any other name yields an empty string.
        switch (this.name)
        {
            case "Bee":
            case "Bird":
            case "Cat":
            case "Tortoise":
                _name = "Idle";
                break;

            case "chook":
            case "duck":
            case "pig":
            case "sheep":
                _name = "face_idle";
                break;

            default:
                break;
        }
        return _name;
    }

    //获取待机动画名称
    string GetIdleAnimationName()
    {
        string _name = string.Empty;

        switch (this.name)
        {
            case "Bee":
                _name = "Idle";
                break;

            case "chook":
            case "duck":
            case "pig":
            case "sheep":
                _name = "face_idle";
                break;

            case "Bird":
            case "Cat":
            case "Tortoise":

                // The integer Random.Range excludes its upper bound, giving 101..1000; parity plus
                // one gives 1 or 2, so 347 yields "Idle_random2".
                string str = "Idle_random" + (UnityEngine.Random.Range(101, 1001) % 2 + 1);
                _name = str;
                break;

            default:
                break;
        }
        return _name;
    }

    //获取成功动画名称
    string GetSuccessName()
    {
        string _name = string.Empty;

        switch (this.name)
        {
            case "Bee":
            case "Bird":
            case "Cat":
            case "Tortoise":
                _name = "Succeed";
                break;

            case "chook":
            case "duck":
            case "pig":
            case "sheep":
                _name = "face_sayyes";
                break;

            default:
                break;
        }
        return _name;
    }

    //获取失败动画名称
    string GetFailName()
    {
        string _name = string.Empty;

        // Uses the same name groups as GetSuccessName, with the fail clips.
        switch (this.name)
        {
            case "Bee":
            case "Bird":
            case "Cat":
            case "Tortoise":
                _name = "Defeated";
                break;

            case "chook":
            case "duck":
            case "pig":
            case "sheep":
                _name = "face_sayno";
                break;

            default:
                break;
        }
        return _name;
    }
}
