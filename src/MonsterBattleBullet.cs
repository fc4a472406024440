/*
 * A projectile that, once set up and fired, slides right along its lane each frame. When it passes
 * x 800 or destroy is called, it swaps to an explosion sprite, fades out and removes its own
 * object. setData must run before Shoot, because it creates the image and collider that later
 * steps use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MonsterBattleBullet : MonoBehaviour {

    #region const
    /// <summary>
    /// Added to local x every frame, so the speed depends on frame rate.
    /// </summary>
    private float mspeed =10;
    #endregion
    #region prop


    public int         mRoad { get; set; }

    private void Start()
    {
    }

    public float        killNum { get; set; }
    private bool        mState { get; set; }
    #endregion

    #region callback
    private void Update()
    {
        if (mState)
        {
            transform.localPosition += new Vector3(mspeed, 0, 0);
            if (transform.localPosition.x > 800)
            {
                destroy();
            }
        }
    }

    private Image ball { get; set; }
    #endregion
    #region method
    public void setData(float _killNum, int _road)
    {

        mRoad = _road;
        killNum = _killNum;
        // Keeps the bullet still until Shoot is called.
        mState = false;
        ball = UguiMaker.newImage("ball", transform, "monsterbattle_sprite", "paodan", true,LoadResourcesEnum.Ab);

        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(40, 40);
        // Being kinematic, the body lets the box collider take part in 2D contacts without physics
        // moving it.
        Rigidbody2D rigidbody2d1 = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2d1.isKinematic = true;
    }

    public void Shoot()
    {
        mState = true;
    }


    public void destroy()
    {
        StartCoroutine(TDestroy());
    }

    IEnumerator TDestroy()
    {
        // Clearing the flag stops Update from moving the bullet or starting this coroutine again.
        mState = false;
        int index = Common.GetRandValue(1, 2);
        ball.sprite = ResManager.GetSprite("monsterbattle_sprite", "baoza_" + index, LoadResourcesEnum.Ab);
        ball.transform.localPosition += new Vector3(70, 0, 0);
        ball.SetNativeSize();
        yield return new WaitForSeconds(0.1f);
        Color scolor = ball.color;
        Color ncolor = ball.color;
        ncolor.a = 0;
        // Each step waits at least one frame.
        for (float j = 0; j < 1; j += 0.1f)
        {
            ball.color = Color.Lerp(scolor, ncolor, j);

            yield return new WaitForSeconds(0.01f);
        }
        // Sets alpha to zero outright, because the loop stops just below full fade.
        ball.color = ncolor;
        Destroy(gameObject);
    }
    #endregion
}
