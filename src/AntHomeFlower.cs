/*
 * Shows one flower as a raw image and, once play starts, swaps its texture through four growth
 * frames, the last two chosen by the flower id given to setData, which must run before play.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class AntHomeFlower : MonoBehaviour
{
    public AntHomeFlower()
    {
    }

    private int mFlowerId { get; set; }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {

    }

    private RawImage flower { get; set; }



    public void setData(int _flowerId)
    {
        mFlowerId = _flowerId;
        flower = UguiMaker.newRawImage("flower", transform, "anthome_texture", "flower_1");

    }

    public void play()
    {
        StartCoroutine(TPlay());
    }

    IEnumerator TPlay()
    {
        // Frames run for i = 1 to 4, 1.2 s apart; with flower id 2 the textures are flower_1,
        // flower_2, flower_2_3 and flower_2_4, and the last one stays.
        for (int i = 1; i < 5; i++)
        {
            string textureName = "flower_" + i;
            if (i > 2)
            {
                textureName = "flower_" + mFlowerId + "_" + i;
            }
            flower.texture = ResManager.GetTexture("anthome_texture", textureName, LoadResourcesEnum.Ab);
            flower.SetNativeSize();
            yield return new WaitForSeconds(1.2f);
        }
    }


}
