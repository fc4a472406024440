/*
 * Shows a fruit sprite chosen by a type string and can glide it back to a stored home position.
 * setDefPos records the home and places the fruit there, and back later eases it home from
 * wherever it was moved.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Fruit : MonoBehaviour
{

    public Fruit() { }

    public static Fruit gSelect { get; set; }


    private Vector3 mDefPos { get; set; }

    public string mFruitType { get; set; }

    void Start()
    {
    }

    void Update()
    {
    }

    public void setData(string tree)
    {
        mFruitType = tree;
        Image img = UguiMaker.newImage("fruit", transform, "pickfruit_sprite", tree, true);

    }

    public void setDefPos(Vector3 pos)
    {
        mDefPos = pos;
        transform.localPosition = pos;
    }

    public void back()
    {
        StartCoroutine(TBack());
    }

    IEnumerator TBack()
    {
        Vector3 startPos = transform.localPosition;

        // k steps 0, 0.2, 0.4 … so the glide takes about five 0.01 s steps; the line after the
        // loop snaps exactly onto home.
        for (float k = 0f; k < 1f; k += 0.2f)
        {
            transform.localPosition = Vector3.Lerp(startPos, mDefPos, k);

            yield return new WaitForSeconds(0.01f);
        }

        transform.localPosition = mDefPos;
    }
}
