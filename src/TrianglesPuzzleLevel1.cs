/*
 * Plays two rounds of the first level. Each round TRound destroys the previous board and sprite,
 * builds a board with a random hole and a sprite that drops in, and then unlocks clicks. Tapping
 * the sprite turns it, and tapping the hole compares the orientations; a match moves the sprite
 * into the hole. After the second match it reports to TrianglesPuzzleCtrl.CallBackFinish1.
 * canClick blocks both handlers while a round is being built and after a match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第一关：拼图板上有一个三角形的空位，三角形小精灵（TrPSpine）落下来。
/// 点小精灵让它转 60 度，转到和空位一样的朝向后点空位把它拼进去；朝向不对时空位抖一下。两轮后进入第二关
/// </summary>
public class TrianglesPuzzleLevel1 : MonoBehaviour
{
    /// <summary>
    /// Counts rounds from 1; only round 1 shows the hand hint, and the level ends after round 2.
    /// </summary>
    int mRound = 0;
    bool canClick = false;
    //空位的朝向（第几个 60 度）
    int mHoleRot = 0;
    TrPSpine mSpine;
    Image mHole;
    /// <summary>
    /// Non-null only while the round-1 hint is showing, and while it exists a tap on the hole
    /// always counts as an error.
    /// </summary>
    TPHand mHand;
    AnimationThread mHoleThread;

    public void Init()
    {
        mRound = 0;
        StartCoroutine(TRound());
    }

    IEnumerator TRound()
    {
        canClick = false;
        mRound++;
        if (null != mSpine)
        {
            Destroy(mSpine.gameObject);
        }
        if (null != mHole)
        {
            // The hole's parent is the board, so this removes the whole board from the previous
            // round.
            Destroy(mHole.transform.parent.gameObject);
        }

        //拼图板和空位，空位朝下（奇数个 60 度），小精灵落下时朝上
        mHoleRot = Random.Range(0, 3) * 2 + 1;
        GameObject board = UguiMaker.newGameObject("board", transform);
        // newGameObject has already parented the board; this call only adds the name and the
        // position x = 300.
        UguiMaker.InitGameObj(board, transform, "board", new Vector3(300, 0, 0), Vector3.one);
        mHole = UguiMaker.newImage("hole", board.transform, "trianglespuzzle_sprite", "triangle", false, LoadResourcesEnum.Ab);
        mHole.rectTransform.sizeDelta = new Vector2(220, 190);
        mHole.color = new Color32(0, 0, 0, 90);
        mHole.transform.localEulerAngles = new Vector3(0, 0, mHoleRot * 60);
        mHole.gameObject.AddComponent<Button>().onClick.AddListener(OnClkHole);
        mHoleThread = mHole.gameObject.AddComponent<AnimationThread>();
        mHoleThread.SetRtran(mHole.rectTransform);

        GameObject spineGo = ResManager.GetPrefab("trianglespuzzle_prefab", "triangle");
        UguiMaker.InitGameObj(spineGo, transform, "triangle", new Vector3(-300, 600, 0), Vector3.one);
        //小精灵的 spine 在预制体子物体 spine 上
        spineGo.transform.Find("spine").GetComponent<Spine.Unity.SkeletonGraphic>();
        mSpine = spineGo.AddComponent<TrPSpine>();
        // initPos and targetPos must be set before Init: the sprite starts at y 600 and rests at
        // (-300, 0).
        mSpine.initPos = new Vector3(-300, 600, 0);
        mSpine.targetPos = new Vector3(-300, 0, 0);
        mSpine.Init();
        // A transparent image over the sprite gives the Button a raycast target; alpha 0 keeps it
        // invisible.
        Image click = UguiMaker.newImage("click", spineGo.transform, "trianglespuzzle_sprite", "white", false, LoadResourcesEnum.Ab);
        click.rectTransform.sizeDelta = new Vector2(220, 190);
        click.color = new Color(1, 1, 1, 0);
        click.gameObject.AddComponent<Button>().onClick.AddListener(OnClkSpine);

        //控制器的 mSound 在第一关 Init 之后才建，等一帧再用
        yield return new WaitForSeconds(0.1f);
        TrianglesPuzzleCtrl.gInstanse.mSound.PlayShortDefaultAb("enter");
        yield return new WaitForSeconds(1f);
        if (mRound == 1)
        {
            //第一轮提示手：点一下转 60 度
            mHand = UguiMaker.newGameObject("hand", transform).AddComponent<TPHand>();
            mHand.transform.localPosition = new Vector3(-250, -60, 0);
            mHand.Init(mSpine.transform);
            mHand.CtrlPlay();
        }
        canClick = true;
    }

    void OnClkSpine()
    {
        if (!canClick)
            return;
        if (null != mHand)
        {
            Destroy(mHand.gameObject);
            mHand = null;
            // The first real tap removes the hint and resets the sprite to 0 degrees before
            // turning it.
            mSpine.transform.localEulerAngles = Vector3.zero;
        }
        Global.instance.PlayBtnClickAnimation(mSpine.transform);
        TrianglesPuzzleCtrl.gInstanse.mSound.PlayShort("button_down");
        mSpine.SetRot();
    }

    void OnClkHole()
    {
        if (!canClick)
            return;
        // Reads the rotation as a count of 60-degree steps, so z = 240 gives 4; RoundToInt absorbs
        // float drift in the euler angle.
        int rot = Mathf.RoundToInt(mSpine.transform.localEulerAngles.z / 60) % 6;
        //三角形转 120 度和原来一样，朝向只看奇偶
        if (null == mHand && rot % 2 == mHoleRot % 2)
        {
            GlobalParam.AddQuesCorrect();
            canClick = false;
            StartCoroutine(TRight());
        }
        else
        {
            GlobalParam.AddQuesError();
            TrianglesPuzzleCtrl.gInstanse.mSound.PlayShort("按钮点击错误");
            mHoleThread.Shake_UpDown(10, 0.1f);
        }
    }

    IEnumerator TRight()
    {
        TrianglesPuzzleCtrl.gInstanse.mSound.PlayShort("按钮点击正确");
        // The move runs from the sprite's current spot to the board's position; the hole sits at
        // the board's origin, so that is also where the hole is.
        mSpine.initPos = mSpine.transform.localPosition;
        mSpine.targetPos = mHole.transform.parent.localPosition;
        // Snaps to the hole's exact angle so that the piece lines up even when it matched by
        // parity only.
        mSpine.transform.localEulerAngles = mHole.transform.localEulerAngles;
        mSpine.CtrlMove(0.1f);
        yield return new WaitForSeconds(0.5f);
        mSpine.Play_Hecheng();
        yield return new WaitForSeconds(1.5f);
        if (mRound < 2)
        {
            StartCoroutine(TRound());
        }
        else
        {
            TrianglesPuzzleCtrl.gInstanse.CallBackFinish1();
        }
    }
}
