/*
 * Drives one animal character of the favorite-food game. Init is called once with an id such as
 * "spine_cat". It looks up the Spine skeleton and collider under the child "spine", creates an
 * invisible eat marker and a faint shadow, and sets per-animal speeds, a stand offset, and marker
 * and shadow placement. The Play methods then switch animations on Spine track 1, and each does
 * nothing for an id outside the nine known ones. PlayEatSucceed chains the eat, success and leave
 * animations, and hands the end of the success animation to the level object held by
 * FavoriteFoodCtl.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine;

public class FavoriteFoodAnimal : MonoBehaviour
{
    /// <summary>
    /// Looping eating sound created by PlayEatSucceed and stopped when its Eat animation ends; it
    /// stays null until then.
    /// </summary>
    private AudioSource mEatAudio;

    /// <summary>
    /// Per-animal offset set in Init; it stays zero for an id that no case matches.
    /// </summary>
    public Vector2 m_standpos = Vector2.zero;
    /// <summary>
    /// Fully transparent image used only as a position marker; its world position is returned by
    /// GetEatImgWorldPos.
    /// </summary>
    public Image mEatImg;
    public BoxCollider mBox;
    public SkeletonGraphic mSpine;

    public float m_speed_fail;          // 离开速度
    public float m_speed_succeed;       // 吃完后离开速度
    /// <summary>
    /// 动物id
    /// </summary>
    public string m_id;

    public FavoriteFoodAnimal Init(string id)
    {
        m_id = id;

        // Both lookups need a child named "spine"; Find returns null if it is missing, and calling
        // GetComponent on that null throws.
        mBox = this.transform.Find("spine").GetComponent<BoxCollider>();
        mSpine = this.transform.Find("spine").GetComponent<SkeletonGraphic>();

        mEatImg = UguiMaker.newImage("mEatImg", this.transform, "public", "white", false, LoadResourcesEnum.Ab);
        // Color.clear hides the marker while its RectTransform still gives a usable position.
        mEatImg.color = Color.clear;

        Image mShadowImg = UguiMaker.newImage("shadow", this.transform, "public", "shadow", false, LoadResourcesEnum.Ab);
        // UGUI draws the first sibling first, so the shadow renders behind the spine and the
        // marker.
        mShadowImg.transform.SetAsFirstSibling();
        // An alpha of 0.03 leaves the shadow barely visible.
        mShadowImg.color = new Color(0f, 0f, 0f, 0.03f);

        // Each case gives the animal its own leave speeds, stand offset, marker anchor and shadow
        // rect. An id with no case keeps the speeds' current values and a zero stand offset, and
        // leaves the shadow where newImage placed it.
        switch (m_id)
        {
            case "spine_cat":
                m_speed_fail = 130;
                m_speed_succeed = 200;
                m_standpos = new Vector2(0f, 0f);

                mEatImg.rectTransform.anchoredPosition = new Vector2(101f, 83f);

                mShadowImg.rectTransform.anchoredPosition = new Vector2(13.5f, 20.91f);
                mShadowImg.rectTransform.sizeDelta = new Vector2(248.3f, 90.4f);
                break;

            case "spine_cow":
                m_speed_fail = 200;
                m_speed_succeed = 300;
                m_standpos = new Vector2(-5f, -92f);

                mEatImg.rectTransform.anchoredPosition = new Vector2(196f, 186f);

                mShadowImg.rectTransform.anchoredPosition = new Vector2(0f, 3f);
                mShadowImg.rectTransform.sizeDelta = new Vector2(418f, 80f);
                break;

            case "spine_dog":
                m_speed_fail = 170;
                m_speed_succeed = 230;
                m_standpos = new Vector2(0f, -59f);

                mEatImg.rectTransform.anchoredPosition = new Vector2(100f, 172);

                mShadowImg.rectTransform.anchoredPosition = new Vector2(2f, 13f);
                mShadowImg.rectTransform.sizeDelta = new Vector2(276f, 94f);
                break;

            case "spine_horse":
                m_speed_fail = 220;
                m_speed_succeed = 350;
                m_standpos = new Vector2(-11f, -172f);

                mEatImg.rectTransform.anchoredPosition = new Vector2(192f, 321f);

                mShadowImg.rectTransform.anchoredPosition = new Vector2(-12.4f, 10f);
                mShadowImg.rectTransform.sizeDelta = new Vector2(365.4f, 87.5f);
                break;

            case "spine_monkey":
                m_speed_fail = 200;
                m_speed_succeed = 300;
                m_standpos = new Vector2(21f, -42f);

                mEatImg.rectTransform.anchoredPosition = new Vector2(99f, 116f);

                mShadowImg.rectTransform.anchoredPosition = new Vector2(-5f, 17f);
                mShadowImg.rectTransform.sizeDelta = new Vector2(257f, 95f);
                break;

            case "spine_sheep":
                m_speed_fail = 150;
                m_speed_succeed = 200;
                m_standpos = new Vector2(-11f, -64f);

                mEatImg.rectTransform.anchoredPosition = new Vector2(136f, 117f);

                mShadowImg.rectTransform.anchoredPosition = new Vector2(0f, 3f);
                mShadowImg.rectTransform.sizeDelta = new Vector2(325f, 80f);
                break;

            case "spine_tiger":
                m_speed_fail = 200;
                m_speed_succeed = 210;
                m_standpos = new Vector2(19f, -87f);

                mEatImg.rectTransform.anchoredPosition = new Vector2(139f, 156f);

                mShadowImg.rectTransform.anchoredPosition = new Vector2(0f, 12f);
                mShadowImg.rectTransform.sizeDelta = new Vector2(418f, 99f);
                break;

            case "spine_chook":
                m_speed_fail = 200;
                m_speed_succeed = 300;
                m_standpos = new Vector2(29f, -63f);

                mEatImg.rectTransform.anchoredPosition = new Vector2(27f, 184f);

                mShadowImg.rectTransform.anchoredPosition = new Vector2(-24f, 6.9f);
                mShadowImg.rectTransform.sizeDelta = new Vector2(171f, 75);
                break;

            case "spine_rabbit":
                m_speed_fail = 120;
                m_speed_succeed = 150;
                m_standpos = new Vector2(-62f, -44f);

                mEatImg.rectTransform.anchoredPosition = new Vector2(63f, 105f);

                mShadowImg.rectTransform.anchoredPosition = new Vector2(50f, 11f);
                mShadowImg.rectTransform.sizeDelta = new Vector2(161f, 72f);

                //投影不正常，直接隐藏
                mShadowImg.gameObject.SetActive(false);
                break;
        }
        // Returns itself so that creating the component and calling Init can be chained.
        return this;
    }

    /// <summary>
    /// Plays a list of animation names on track 1. A single name loops. With several names, the
    /// first replaces whatever is playing, the middle ones are queued to play once each, and the
    /// last is queued to loop. For example, ("A","B","C") plays A, then B, then loops C. An empty
    /// array matches neither branch's work and leaves the track unchanged.
    /// </summary>
    public void PlaySpine(params string[] action)
    {
        if (action.Length == 1)
        {
            mSpine.AnimationState.SetAnimation(1, action[0], true);
        }
        else
        {
            for (int i = 0; i < action.Length; i++)
            {
                if (i == 0)
                    mSpine.AnimationState.SetAnimation(1, action[i], false);
                else if (i == action.Length - 1)
                    mSpine.AnimationState.AddAnimation(1, action[i], true, 0f);
                else
                    mSpine.AnimationState.AddAnimation(1, action[i], false, 0f);
            }
        }
    }

    /// <summary>
    /// idle
    /// </summary>
    public void PlayIdle()
    {
        // Every listed id takes the same branch, so the switch only filters out unknown ids, which
        // leave the animation untouched; the other Play methods follow the same pattern.
        switch (m_id)
        {
            case "spine_cat":
            case "spine_cow":
            case "spine_dog":
            case "spine_horse":
            case "spine_monkey":
            case "spine_sheep":
            case "spine_tiger":
            case "spine_chook":
            case "spine_rabbit":
                mSpine.AnimationState.SetAnimation(1, "Idle", true);
                break;
        }
    }

    /// <summary>
    /// 播放离开动画 不能吃
    /// </summary>
    public void PlayGoNo()
    {
        // Loops Go_1; PlayGoYes loops Go_2 instead, and Go_2 is also the final looping entry
        // queued by PlayEatSucceed.
        switch (m_id)
        {
            case "spine_cat":
            case "spine_cow":
            case "spine_dog":
            case "spine_horse":
            case "spine_monkey":
            case "spine_sheep":
            case "spine_tiger":
            case "spine_chook":
            case "spine_rabbit":
                mSpine.AnimationState.SetAnimation(1, "Go_1", true);
                break;
        }
    }
    /// <summary>
    /// 播放离开动画 可以吃了
    /// </summary>
    public void PlayGoYes()
    {
        switch (m_id)
        {
            case "spine_cat":
            case "spine_cow":
            case "spine_dog":
            case "spine_horse":
            case "spine_monkey":
            case "spine_sheep":
            case "spine_tiger"://虎
            case "spine_chook":
            case "spine_rabbit":
                mSpine.AnimationState.SetAnimation(1, "Go_2", true);
                break;
        }
    }

    /// <summary>
    /// 吃错
    /// </summary>
    public void PlayEatFail()
    {
        switch (m_id)
        {
            case "spine_cat":
            case "spine_cow":
            case "spine_dog":
            case "spine_horse":
            case "spine_monkey":
            case "spine_sheep":
            case "spine_tiger":
            case "spine_chook":
            case "spine_rabbit":
                // Defeated plays once, then Idle is queued to loop, so the animal returns to
                // standing afterwards.
                mSpine.AnimationState.SetAnimation(1, "Defeated", false);
                mSpine.AnimationState.AddAnimation(1, "Idle", true, 0f);
                break;
        }
    }

    /// <summary>
    /// 吃对
    /// </summary>
    public void PlayEatSucceed()
    {
        // A new AudioSource is added to this object for the looping eat sound; the End handler of
        // the Eat entry below stops it.
        mEatAudio = this.gameObject.AddComponent<AudioSource>();
        mEatAudio.clip = ResManager.GetClip("favoritefood_sound", "ef吃0");
        mEatAudio.loop = true;
        mEatAudio.Play();
        switch (m_id)
        {
            case "spine_cat":
            case "spine_cow":
            case "spine_dog":
            case "spine_horse":
            case "spine_monkey":
            case "spine_sheep":
            case "spine_tiger":
            case "spine_chook":
            case "spine_rabbit":
                // Sequence on track 1: Idle_Eat once, Eat once, Succeed once, then Go_2 looping.
                // Each AddAnimation with a delay of 0 is queued to follow the entry before it.
                mSpine.AnimationState.SetAnimation(1, "Idle_Eat", false);
                // Spine raises End when an entry stops being applied, which also happens when a
                // later SetAnimation interrupts it. So the voice and the audio stop can still run
                // on a sequence that is cut short.
                mSpine.AnimationState.AddAnimation(1, "Eat", false, 0f).End += (state, trackIndex) =>
                {
                    PlaySoundSucceed();//语音
                    mEatAudio.Stop();
                };
                // The level's StartEndDelegate is subscribed to the End of Succeed.
                // FavoriteFoodCtl.Get() and its mGuanka1 must be set when this line runs,
                // otherwise it throws.
                mSpine.AnimationState.AddAnimation(1, "Succeed", false, 0f).End += FavoriteFoodCtl.Get().mGuanka1.StartEndDelegate;
                mSpine.AnimationState.AddAnimation(1, "Go_2", true, 0f);
                break;
        }
    }

    /// <summary>
    /// 吃
    /// </summary>
    public void PlayEat()
    {
        switch (m_id)
        {
            case "spine_cat"://猫
            case "spine_cow"://牛
            case "spine_dog"://狗
            case "spine_horse"://马
            case "spine_monkey"://猴
            case "spine_sheep"://羊
            case "spine_tiger"://虎
            case "spine_chook"://鸡
            case "spine_rabbit"://兔
                mSpine.AnimationState.SetAnimation(1, "Idle_Eat", true);
                break;
        }
    }

    /// <summary>
    /// Plays this animal's refusal clip from the "aa_animal_effect_sound" bundle through the
    /// controller's SoundManager; an unknown id plays nothing.
    /// </summary>
    public void PlaySoundFail()
    {
        switch (m_id)
        {
            case "spine_cat":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "猫no", 1f);
                break;
            case "spine_cow":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "牛no", 1f);
                break;
            case "spine_dog":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "狗no", 1f);
                break;
            case "spine_horse":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "马no", 1f);
                break;
            case "spine_monkey":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "猴子no", 1f);
                break;
            case "spine_sheep":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "羊no", 1f);
                break;
            case "spine_tiger":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "老虎no", 1f);
                break;
            case "spine_chook":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "公鸡no", 1f);
                break;
            case "spine_rabbit":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "兔子no", 1f);
                break;
        }
    }

    /// <summary>
    /// Same lookup as PlaySoundFail, using the acceptance clips; PlayEatSucceed also calls it from
    /// the Eat End handler.
    /// </summary>
    public void PlaySoundSucceed()
    {
        switch (m_id)
        {
            case "spine_cat":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "猫yes", 1f);
                break;
            case "spine_cow":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "牛yes", 1f);
                break;
            case "spine_dog":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "狗yes", 1f);
                break;
            case "spine_horse":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "马yes", 1f);
                break;
            case "spine_monkey":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "猴子yes", 1f);
                break;
            case "spine_sheep":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "羊yes", 1f);
                break;
            case "spine_tiger":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "老虎yes", 1f);
                break;
            case "spine_chook":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "公鸡yes", 1f);
                break;
            case "spine_rabbit":
                FavoriteFoodCtl.Get().mSound.PlayShort("aa_animal_effect_sound", "兔子yes", 1f);
                break;
        }
    }

    /// <summary>
    /// World position of the invisible marker, whose anchored offset is chosen per animal in Init.
    /// </summary>
    public Vector3 GetEatImgWorldPos()
    {
        return this.mEatImg.transform.position;
    }
}
