/*
 * Drives one house on the snow-painter screen. Init builds its parts once: a door image, a house
 * button, a trail of footprints and a box collider. Each later Init call re-skins those parts for
 * the given side and animal. OpenDoor and CloseDoor swap the door sprite and re-place it for the
 * side, and the coroutines below are built on them. ShowSuccess puts an animated face in the
 * doorway and records where it sits, and GoHome later walks the controller's matching animal to
 * that spot, closes the door, hides the animal and asks mGuanka2 to check the level. Init must run
 * before any other public method, since it creates every part they touch.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SnowPainterHouse : MonoBehaviour
{
    void Start()
    {

    }

    /// <summary>
    /// Parts inside the null check are built only on the first call. Later calls only reset state
    /// and re-skin, so a house can be reused for another side or animal. A side outside 0 to 2
    /// keeps the previous house sprite and foot offset.
    /// </summary>
    public void Init (int side, int animal_id)
    {
        mdata_side = side;
        mdata_animal_id = animal_id;

        mdata_correct = false;

        if (null == mRtran)
        {
            mRtran = gameObject.GetComponent<RectTransform>();

            mDoor = UguiMaker.newImage("mDoor", transform, "snowpainter_sprite", "door_close0", true, LoadResourcesEnum.Ab);
            mHouse = UguiMaker.newButton("mHouse", transform, "snowpainter_sprite", "horse0", LoadResourcesEnum.Ab);
            mHouse.transition = Selectable.Transition.None;
            mRtranFoot = UguiMaker.newGameObject("mRtranFoot", transform).GetComponent<RectTransform>();
            mBox = gameObject.AddComponent<BoxCollider>();

            int foot_count = 14;
            for (int i = 0; i < foot_count ; i++)
            {
                Image _img = UguiMaker.newImage("foot" + i, mRtranFoot, "snowpainter_sprite", "foot" + animal_id, false, LoadResourcesEnum.Ab);
                // Alpha falls linearly along the trail as 1.1 - (i + 1) / 14, so the first print
                // gets about 1.03 and the last one (i = 13) gets 0.1.
                _img.color = new Color(1, 1, 1, 1.1f - 1f / foot_count * (i + 1));
                // Prints alternate left and right, with x = -35 for even i and +35 for odd i.
                // Meanwhile y steps down 30 per print, from -25 at i = 0 to -415 at i = 13.
                _img.rectTransform.anchoredPosition = new Vector2((2 * (i%2) - 1) * 35, -i*30 - 25);
                _img.transform.localScale = new Vector3(.6f, .6f, 1);
                mFoots.Add(_img);
            }
        }
            
        if(side==0)
        {
            mHouse.image.sprite = ResManager.GetSprite("snowpainter_sprite", "horse0", LoadResourcesEnum.Ab);
            mRtranFoot.anchoredPosition = new Vector2(37, -170.39f);
        }
        else if(side==1)
        {
            mHouse.image.sprite = ResManager.GetSprite("snowpainter_sprite", "horse1", LoadResourcesEnum.Ab);
            mRtranFoot.anchoredPosition = new Vector2(-69.9f, -163.4f);
        }
        else if (side == 2)
        {
            mHouse.image.sprite = ResManager.GetSprite("snowpainter_sprite", "horse2", LoadResourcesEnum.Ab);
            mRtranFoot.anchoredPosition = new Vector2(-70.1f, -163.9f);
        }

        // Every print gets its sprite again because the prints were created with the animal id of
        // the first Init call, which may differ now.
        for (int i = 0; i < mFoots.Count; i++)
            mFoots[i].sprite = ResManager.GetSprite("snowpainter_sprite", "foot" + animal_id, LoadResourcesEnum.Ab);
        // The click box takes the house image's current rect size, with a depth of 1.
        mBox.size = new Vector3(mHouse.image.rectTransform.sizeDelta.x, mHouse.image.rectTransform.sizeDelta.y, 1);
        mBox.enabled = true;

        // Puts the door back to this side's closed sprite without playing the closing sound.
        CloseDoor(false);
    }

    public void SetBoxEnable(bool _enable)
    {
        mBox.enabled = _enable;
    }

    /// <summary>
    /// Picks the open sprite by side and resizes the image to it, so the per-side position below
    /// lines the sprite up with the house. A side outside 0 to 2 keeps the last position.
    /// </summary>
    public void OpenDoor()
    {
        SnowPainterCtl.instance.mSound.PlayShortDefaultAb("开门", 1);
        mDoor.sprite = ResManager.GetSprite("snowpainter_sprite", "door_open" + mdata_side, LoadResourcesEnum.Ab);
        mDoor.SetNativeSize();

        switch (mdata_side)
        {
            case 0:
                mDoor.rectTransform.anchoredPosition = new Vector2(34.7f, -84.09f);
                break;
            case 1:
                mDoor.rectTransform.anchoredPosition = new Vector2(-41.7f, -75.8f);
                break;
            case 2:
                mDoor.rectTransform.anchoredPosition = new Vector2(-42.6f, -75.9f);
                break;
        }
    }

    /// <summary>
    /// Mirrors OpenDoor with the closed sprite and its own per-side positions. The sound is
    /// optional so that Init can reset the door quietly.
    /// </summary>
    public void CloseDoor(bool play_sound)
    {
        if (play_sound)
            SnowPainterCtl.instance.mSound.PlayShortDefaultAb("关门", 1);
        mDoor.sprite = ResManager.GetSprite("snowpainter_sprite", "door_close" + mdata_side, LoadResourcesEnum.Ab);
        mDoor.SetNativeSize();
        mDoor.SetNativeSize();

        switch (mdata_side)
        {
            case 0:
                mDoor.rectTransform.anchoredPosition = new Vector2(34.7f, -80.49f);
                break;
            case 1:
                mDoor.rectTransform.anchoredPosition = new Vector2(-63.7f, -81.6f);
                break;
            case 2:
                mDoor.rectTransform.anchoredPosition = new Vector2(-59.12f, -83f);
                break;
        }
    }

    /// <summary>
    /// Init is the only place that clears this flag again.
    /// </summary>
    public void ShowSuccess()
    {
        mdata_correct = true;
        StartCoroutine("TShowSuccess");
    }

    public void ShowFail()
    {
        StartCoroutine("TShowFail");
    }

    private IEnumerator TShowSuccess()
    {
        mBox.enabled = false;

        // Removes a face left by an earlier success, so only one face sits in the house.
        if (null != mSpine)
            Destroy(mSpine.gameObject);
        // Animal id 0 to 3 selects the face prefab, and side selects its position and scale for
        // that side's doorway.
        switch (mdata_animal_id)
        {
            case 0:
                mSpine = ResManager.GetPrefab("snowpainter_prefab", "biddy_face").GetComponent<SkeletonGraphic>();
                switch (mdata_side)
                {
                    case 0:
                        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine_face", new Vector3(40, -181, 0), new Vector3(.27f, .27f, 1));
                        break;
                    case 1:
                        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine_face", new Vector3(-40, -166, 0), new Vector3(.27f, .27f, 1));
                        break;
                    case 2:
                        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine_face", new Vector3(-51.2f, -171, 0), new Vector3(.27f, .27f, 1));
                        break;
                }
                break;
            case 1:
                mSpine = ResManager.GetPrefab("snowpainter_prefab", "horse_face").GetComponent<SkeletonGraphic>();
                switch (mdata_side)
                {
                    case 0:
                        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine_face", new Vector3(38, -199, 0), new Vector3(.28f, .28f, 1));
                        break;
                    case 1:
                        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine_face", new Vector3(-52, -191, 0), new Vector3(.26f, .26f, 1));
                        break;
                    case 2:
                        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine_face", new Vector3(-55, -191, 0), new Vector3(.25f, .25f, 1));
                        break;
                }
                break;
            case 2:
                mSpine = ResManager.GetPrefab("snowpainter_prefab", "duck_face").GetComponent<SkeletonGraphic>();
                switch (mdata_side)
                {
                    case 0:
                        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine_face", new Vector3(37.19f, -181, 0), new Vector3(.3f, .3f, 1));
                        break;
                    case 1:
                        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine_face", new Vector3(-50, -173, 0), new Vector3(.28f, .28f, 1));
                        break;
                    case 2:
                        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine_face", new Vector3(-49, -170, 0), new Vector3(.26f, .26f, 1));
                        break;
                }
                break;
            case 3:
                mSpine = ResManager.GetPrefab("snowpainter_prefab", "dog_face").GetComponent<SkeletonGraphic>();
                switch (mdata_side)
                {
                    case 0:
                        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine_face", new Vector3(47, -181, 0), new Vector3(.3f, .3f, 1));
                        break;
                    case 1:
                        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine_face", new Vector3(-43.2f, -178.7f, 0), new Vector3(.29f, .29f, 1));
                        break;
                    case 2:
                        UguiMaker.InitGameObj(mSpine.gameObject, transform, "spine_face", new Vector3(-43, -176, 0), new Vector3(.26f, .26f, 1));
                        break;
                }
                break;
        }
        // Animal 3 loops Idle_random1 and the others loop Succeed, both on track 1.
        if(mdata_animal_id==3)
            mSpine.AnimationState.SetAnimation(1, "Idle_random1", true);
        else
            mSpine.AnimationState.SetAnimation(1, "Succeed", true);
        OpenDoor();

        // Stored for TGoHome as the face's offset plus the house's anchored position. For example,
        // animal 0 on side 0 sits at (40, -181), so a house anchored at (300, 100) gives (340,
        // -81).
        animal_gohome_pos = mSpine.transform.localPosition + mRtran.anchoredPosition3D;
        animal_gohome_size = mSpine.transform.localScale;

        yield break;
    }

    /// <summary>
    /// The door shows open for one second and then closes with sound. The box stays off in between,
    /// so the house can't be clicked mid-animation.
    /// </summary>
    private IEnumerator TShowFail()
    {
        mBox.enabled = false;
        OpenDoor();
        yield return new WaitForSeconds(1);
        CloseDoor(true);
        mBox.enabled = true;
    }

    public void ClickAnimation()
    {
        StartCoroutine("TClickAnimation");
    }
    private IEnumerator TClickAnimation()
    {
        // Scales along half a sine wave: i = 0.5 gives 1 + sin(π/2) * 0.1 = 1.1, and both ends
        // give about 1. Steps of 0.1, each waiting at least 0.01 s, make roughly ten frames.
        for (float i = 0; i < 1f; i += 0.1f)
        {
            float _scale = 1 + Mathf.Sin(Mathf.PI * i) * 0.1f;
            mRtran.localScale = new Vector3(_scale, _scale, 1);
            yield return new WaitForSeconds(0.01f);
        }
        mRtran.localScale = Vector3.one;
    }

    /// <summary>
    /// Filled only by TShowSuccess; until then both stay zero, so GoHome before a success targets
    /// the origin.
    /// </summary>
    private Vector3 animal_gohome_size = Vector3.zero;
    private Vector3 animal_gohome_pos = Vector3.zero;
    /// <summary>
    /// 动物回家
    /// </summary>
    public void GoHome()
    {
        SetBoxEnable(false);
        StartCoroutine("TGoHome");
    }
    private IEnumerator TGoHome()
    {
        // Stays true through the walk-in and the two-second pause after it.
        going_home = true;

        SnowPainterAnimal _animal = SnowPainterCtl.instance.GetAnimal(mdata_animal_id);
        Vector3 _home_pos = animal_gohome_pos;
        // The animal starts straight below its target at y = -500 and rises to the face's recorded
        // spot.
        _home_pos.y = -500;

        OpenDoor();

        float type = 0;
        // Side picks the lerp step: 0.006 takes about 167 steps, 0.01 about 100 and 0.008 about
        // 125, and each step waits at least 0.01 s.
        switch (mdata_side)
        {
            case 0:
                type = .006f;
                break;
            case 1:
                type = .01f;
                break;
            case 2:
                type = .008f;
                break;
        }

        _animal.PlaySpine("back",string.Empty);
        for (float i = 0; i < 1f; i += type)
        {
            _animal.mRtran.anchoredPosition3D = Vector3.Lerp(_home_pos, animal_gohome_pos, i);
            yield return new WaitForSeconds(0.01f);
        }
        // Once in place, the animal switches to its face skeleton in Idle. After a second the door
        // closes and the animal is hidden.
        _animal.PlaySpine("face", "Idle");

        yield return new WaitForSeconds(1);

        CloseDoor(true);

        _animal.gameObject.SetActive(false);

        yield return new WaitForSeconds(2);

        going_home = false;
        SnowPainterCtl.instance.mGuanka2.CheckOver2();
    }

    /// <summary>
    /// 如果当前屋子有小动物 关门销毁
    /// </summary>
    public void CloseDoorKillSpine()
    {
        // Nulling the reference keeps a later TShowSuccess from destroying the same face again.
        if (null != mSpine)
        {
            Destroy(mSpine.gameObject);
            mSpine = null;
        }
        CloseDoor(true);
    }

    public RectTransform mRtran;
    public RectTransform mRtranFoot;

    public Button mHouse;
    public Image mDoor;
    public BoxCollider mBox;
    public SkeletonGraphic mSpine;
    public List<Image> mFoots = new List<Image>();

    // 当前房子对应的数据
    public int mdata_side;
    public int mdata_animal_id;
    public bool mdata_correct;
    public bool going_home;
}
