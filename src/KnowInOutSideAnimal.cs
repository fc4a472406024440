/*
 * Drives an on-screen animal made from a prefab that holds five Spine skeletons, one per activity:
 * ball, eat, read, walk and write. Each Play method activates only its own skeleton, loops that
 * skeleton's clip on track 1 and stores a short tag in mCurentAnimation. Create has to run first,
 * since it parents the object, sets its layer and builds the child box collider that SetBox
 * toggles as the hit area. The ball activity also adds a looping bounce sound, which stays on
 * until PlayWalk or the next PlayBall removes it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class KnowInOutSideAnimal: MonoBehaviour
{
    public RectTransform mRtran;

    public SkeletonGraphic mSpineBall;
    public SkeletonGraphic mSpineEat;
    public SkeletonGraphic mSpineRead;
    public SkeletonGraphic mSpineWalk;
    public SkeletonGraphic mSpineWrite;
    public BoxCollider mBox;

    /// <summary>
    /// Holds the last tag set by a Play method ("ball", "eat", "read", "walk" or "write"), or the
    /// empty string if none has run yet.
    /// </summary>
    public string mCurentAnimation = string.Empty;
    public AudioSource mAudioPiQiu;

    public static KnowInOutSideAnimal Create(Transform _parent)
    {
        var KnowInOutSideAnimal = ResManager.GetPrefab("knowinoutside_prefab", "spine_animal").GetComponent<KnowInOutSideAnimal>();
        KnowInOutSideAnimal.gameObject.name = "spine_animal";
        KnowInOutSideAnimal.transform.SetParent(_parent);
        KnowInOutSideAnimal.transform.localScale = Vector3.one;
        KnowInOutSideAnimal.mRtran = KnowInOutSideAnimal.GetComponent<RectTransform>();
        KnowInOutSideAnimal.gameObject.layer = LayerMask.NameToLayer("UI");

        // The collider sits on a child object, so its size and center are in the animal's local
        // units.
        KnowInOutSideAnimal.mBox = UguiMaker.newGameObject("mBox", KnowInOutSideAnimal.transform).AddComponent<BoxCollider>();
        KnowInOutSideAnimal.mBox.size = new Vector3(172, 218, 1);
        // A center of 106 with a height of 218 places the box from y = -3 to y = 215, so the hit
        // area extends upward from the pivot.
        KnowInOutSideAnimal.mBox.center = new Vector3(0, 106, 0);

        return KnowInOutSideAnimal;
    }

    public void SetBox(bool _enable)
    {
        // Relies on mBox already being assigned, as Create does.
        mBox.enabled = _enable;
    }

    public void PlayBall()
    {
        mSpineBall.gameObject.SetActive(true);
        mSpineEat.gameObject.SetActive(false);
        mSpineRead.gameObject.SetActive(false);
        mSpineWalk.gameObject.SetActive(false);
        mSpineWrite.gameObject.SetActive(false);

        // Track 1 is used for every activity, and SetAnimation replaces whatever was playing on
        // that track.
        mSpineBall.AnimationState.SetAnimation(1, "ball", true);
        mCurentAnimation = "ball";

        // A new AudioSource is added on every call, replacing the previous one. Apart from that,
        // only PlayWalk destroys it, so the bounce loop keeps playing through eat, read and write.
        if (null != mAudioPiQiu)
        {
            // Destroy is deferred to the end of the frame, so for that frame the old and the new
            // AudioSource both exist.
            Destroy(mAudioPiQiu);
        }
        mAudioPiQiu =  gameObject.AddComponent<AudioSource>();
        mAudioPiQiu.clip = ResManager.GetClip("knowinoutside_sound", "拍皮球");
        mAudioPiQiu.loop = true;
        mAudioPiQiu.Play();
    }

    public void PlayEat()
    {
        mSpineBall.gameObject.SetActive(false);
        mSpineEat.gameObject.SetActive(true);
        mSpineRead.gameObject.SetActive(false);
        mSpineWalk.gameObject.SetActive(false);
        mSpineWrite.gameObject.SetActive(false);

        // The eat skeleton's clip is named "animation", but the stored tag is "eat".
        mSpineEat.AnimationState.SetAnimation(1, "animation", true);
        mCurentAnimation = "eat";
    }

    public void PlayRead()
    {
        mSpineBall.gameObject.SetActive(false);
        mSpineEat.gameObject.SetActive(false);
        mSpineRead.gameObject.SetActive(true);
        mSpineWalk.gameObject.SetActive(false);
        mSpineWrite.gameObject.SetActive(false);

        mSpineRead.AnimationState.SetAnimation(1, "reading", true);
        mCurentAnimation = "read";
    }

    public void PlayWalk()
    {
        mSpineBall.gameObject.SetActive(false);
        mSpineEat.gameObject.SetActive(false);
        mSpineRead.gameObject.SetActive(false);
        mSpineWalk.gameObject.SetActive(true);
        mSpineWrite.gameObject.SetActive(false);

        mSpineWalk.AnimationState.SetAnimation(1, "walk", true);
        mCurentAnimation = "walk";

        // Stops the bounce sound that PlayBall started.
        if (null != mAudioPiQiu)
        {
            Destroy(mAudioPiQiu);
        }
    }

    public void PlayWrite()
    {
        mSpineBall.gameObject.SetActive(false);
        mSpineEat.gameObject.SetActive(false);
        mSpineRead.gameObject.SetActive(false);
        mSpineWalk.gameObject.SetActive(false);
        mSpineWrite.gameObject.SetActive(true);

        mSpineWrite.AnimationState.SetAnimation(1, "write", true);
        mCurentAnimation = "write";
    }
}
