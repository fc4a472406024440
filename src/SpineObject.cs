/*
 * Plays Spine skeleton animations shown in UI through SkeletonGraphic and pins Unity transforms to
 * skeleton bones. PlaySpineBase queues a sequence on animation track 1. GetBone finds a bone by
 * name, and SetTranBaseBone copies that bone's world position and rotation onto a transform, with
 * scaling and offsets.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class SpineObject : MonoBehaviour
{
    public RectTransform mRtran { get; set; }
    public SkeletonGraphic mSpine { get; set; }

    public void PlaySpineBase(params string[] action_names)
    {
        this.PlaySpineBase(this.mSpine, action_names);
    }

    public void PlaySpineBase(SkeletonGraphic spine, params string[] action_names)
    {
        // One name loops. With several, every name but the last plays once in order and the last
        // loops, so a, b, c plays a, then b, then loops c. An empty array reaches default and
        // throws at index 0.
        switch (action_names.Length)
        {
            case 1:
                spine.AnimationState.SetAnimation(1, action_names[0], true);
                break;
            default:
                spine.AnimationState.SetAnimation(1, action_names[0], false);
                for (int i = 1; i < action_names.Length - 1; i++)
                {
                    spine.AnimationState.AddAnimation(1, action_names[i], false, 0);
                }
                spine.AnimationState.AddAnimation(1, action_names[action_names.Length - 1], true, 0);
                break;
        }
    }

    public void DebugSpineBone(SkeletonGraphic spine)
    {
        string str = string.Empty;
        foreach (Spine.Bone b in spine.Skeleton.Bones)
        {
            str += b.Data.Name + ",";
        }
        Debug.Log(str);
    }

    public void SetTranBaseBone(Transform tran, Spine.Bone bone, float scale, float scale_angle, float angle, Vector3 offset)
    {
        // A bone at (10, 20) with scale 2 and offset (0, 5, 0) lands at (20, 45, 0).
        tran.localPosition = new Vector3(bone.WorldX, bone.WorldY, 0) * scale + offset; ;
        tran.localEulerAngles = new Vector3(0, 0, bone.Rotation * scale_angle + angle);
    }

    public Spine.Bone GetBone(SkeletonGraphic spine, string bone_name)
    {
        return spine.Skeleton.FindBone(bone_name);
    }


}
