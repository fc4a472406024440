/*
 * Builds one target display whose layout depends on its id, then animates a ball thrown at it with
 * timed coroutine steps. setData must run first: it stacks a shadow, a background texture, a
 * lan_bg spine layer, the ballContain holder and a lan_top spine layer under this transform.
 * ballFly picks a path and a scale from the role id, spawns the ball and runs TGoToNextNodle,
 * which plays the push and hit sounds through LearnTallOrShortCtr.mTransform. On a good throw the
 * ball drops between the two spine layers and both layers play their cast animation; removeBall
 * destroys the current ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LearnTallOrShortKuang : MonoBehaviour
{

    public int mID { get; set; }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    GameObject ballContain { get; set; }

    LearnTallOrShortSpine spinebg { get; set; }
    LearnTallOrShortSpine spinetop { get; set; }
    /// <summary>
    /// Ids 2 and 3 lower the background (pos1) and the spine layers (pos2); any other id keeps the
    /// background at zero and the layers at y = -24. For id 3 the cast to int truncates 15 * 4.2f
    /// before it is subtracted from -39.
    /// </summary>
    public void setData(int _id)
    {
        mID = _id;
        Image imageshadow = UguiMaker.newImage("shadow", this.transform, "learntallorshort_sprite", "shadow");
        imageshadow.transform.localPosition = new Vector3(0, -163, 0);

        RawImage image = UguiMaker.newRawImage("bg", this.transform, "learntallorshort_texture", "kuangbg_" + _id);
        Vector3 pos1 = Vector3.zero;
        Vector3 pos2 = new Vector3(0, -24, 0);
        if (mID == 2)
        {
            pos1 = new Vector3(0, -24, 0);
            pos2 = new Vector3(0, -69, 0);
        }
        else if (mID == 3)
        {
            pos1 = new Vector3(0, -39, 0);
            pos2 = new Vector3(0, -39 - (int)(15 * 4.2f), 0);
        }
        image.transform.localPosition = pos1;


        string name1 = "lan_bg";
        spinebg = ResManager.GetPrefab("learntallorshort_prefab", name1).AddComponent<LearnTallOrShortSpine>();
        UguiMaker.InitGameObj(spinebg.gameObject, this.transform, name1, pos2);
        // These layer names have no sort id, so the spine's mID stays at the 0 passed here;
        // SetSpineName has to follow before PlayIdle, which reads the idle name it fills in.
        spinebg.setData(name1, 0);
        spinebg.SetSpineName();
        spinebg.PlayIdle();

        // Creating ballContain between the lan_bg and lan_top setups gives it a sibling position
        // between them, so a ball moved into it draws over the background layer and under the top
        // layer.
        ballContain = UguiMaker.newGameObject("ballContain", this.transform);
        string name2 = "lan_top";
        spinetop = ResManager.GetPrefab("learntallorshort_prefab", name2).AddComponent<LearnTallOrShortSpine>();
        UguiMaker.InitGameObj(spinetop.gameObject, this.transform, name2, pos2);
        spinetop.setData(name2, 0);
        spinetop.SetSpineName();
        spinetop.PlayIdle();
    }

    /// <summary>
    /// Destroys only the most recent ball, since ballGo is replaced on each ballFly call.
    /// </summary>
    public void removeBall()
    {
        GameObject.Destroy(ballGo);
    }

    List<Vector3> roadPoss { get; set; }
    GameObject ballGo { get; set; }
    Image ballShadow { get; set; }

    /// <summary>
    /// roleid picks the path and the ball scale, and isok picks where the ball lands after the hit;
    /// for example, role 2 starts at (56,-336) at scale 0.5 and flies to (0,33).
    /// </summary>
    public void ballFly(bool isok, int roleid)
    {
        setRoadPoss(roleid);

        ballGo = UguiMaker.newGameObject("ballGo", this.transform);
        ballShadow = UguiMaker.newImage("shadow", ballGo.transform, "learntallorshort_sprite", "shadow");
        ballShadow.transform.localPosition = new Vector3(0, -70);
        // The ball's shadow stays hidden until the ball has landed.
        ballShadow.enabled = false;
        Image imageball = UguiMaker.newImage("ball", ballGo.transform, "learntallorshort_sprite", "ball");
        ballGo.transform.localScale = Vector3.one * GetScale(roleid);
        ballGo.transform.localPosition = roadPoss[0];



        StartCoroutine(TGoToNextNodle(roadPoss, isok));

    }

    /// <summary>
    /// Each role has a fixed two-point path; for any other id roadPoss keeps its earlier value.
    /// </summary>
    void setRoadPoss(int _id)
    {
        switch (_id)
        {
            case 1:
                roadPoss = new List<Vector3>(){
					new Vector3(67,-312,0),
					new Vector3(0,80,0)};
                break;
            case 2:
                roadPoss = new List<Vector3>(){
					new Vector3(56,-336,0),
					new Vector3(0,33,0)};
                break;
            case 3:
                roadPoss = new List<Vector3>(){
					new Vector3(38,-365,0),
					new Vector3(0,-10,0)};
                break;
        }
    }

    /// <summary>
    /// Runs three phases, each step waiting 0.01 s: an eased flight to the hit point, a drop, then
    /// a small bounce.
    /// </summary>
    IEnumerator TGoToNextNodle(List<Vector3> roadPoss, bool isok)
    {
        Vector3 pos1 = roadPoss[0];
        Vector3 pos2 = roadPoss[1];
        LearnTallOrShortCtr.mTransform.PlayPushBallSound();
        // About 50 steps of 0.02; sin(π/2·i) rises fast and slows near the end, which gives an
        // ease-out.
        for (float i = 0; i < 1; i += 0.02f)
        {
            float t = Mathf.Sin((Mathf.PI / 2) * i);
            this.ballGo.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
            yield return new WaitForSeconds(0.01f);
        }
        this.ballGo.transform.localPosition = pos2;
        LearnTallOrShortCtr.mTransform.PlayhitKuangSound();
        pos1 = this.ballGo.transform.localPosition;
        pos2 = new Vector3(-50, -199, 0);
        // A miss lands off to the left at x = -50; a hit is moved under ballContain, lands
        // centred, and both spine layers play their cast animation.
        if (isok)
        {
            ballGo.transform.parent = this.ballContain.transform;
            pos2 = new Vector3(0, -199, 0);
            spinebg.playCast();
            spinetop.playCast();
        }

        // Even at i = 1, sin(0.4π) ≈ 0.95, so the curve stops short of pos2 and the snap below
        // closes the gap.
        for (float i = 0; i < 1; i += 0.04f)
        {
            float t = Mathf.Sin((2 * Mathf.PI / 5) * i);
            this.ballGo.transform.localPosition = Vector3.Lerp(pos1, pos2, t);
            yield return new WaitForSeconds(0.01f);
        }
        this.ballGo.transform.localPosition = pos2;
        this.ballShadow.enabled = true;


        pos1 = this.ballGo.transform.localPosition;
        pos2 = new Vector3(0, -159, 0);
        // Lifts the ball by up to 20 units with sin(π·i) and brings it back to pos1, a single hop.
        for (float i = 0; i < 1; i += 0.02f)
        {
            this.ballGo.transform.localPosition = pos1 + new Vector3(0, 20 * Mathf.Sin(Mathf.PI * i), 0);
            yield return new WaitForSeconds(0.01f);
        }
    }


    /// <summary>
    /// Any id other than 1 to 3 gives 0.
    /// </summary>
    float GetScale(int _id)
    {
        float a = 0;
        switch (_id)
        {
            case 1:
                a = 0.6f;
                break;
            case 2:
                a = 0.5f;
                break;
            case 3:
                a = 0.4f;
                break;
        }
        return a;
    }
}
