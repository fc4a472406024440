/*
 * Shows a fire made of two raw images and swaps the lower image's texture every 0.1 s through a
 * four-frame cycle that the id passed to satData chooses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagicFire : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    UnityEngine.UI.RawImage mFire { get; set; }
    List<int> fireIDs { get; set; }
    int mID { get; set; }
    /// <summary>
    /// Id 1 uses frames 2, 4, 6, 8 and starts on fire_2; any other id uses 1, 3, 5, 7 and fire_1.
    /// </summary>
    public void satData(int id)
    {
        mID = id;
        int jID = 1;
        fireIDs = new List<int> { 1, 3, 5, 7 };
        if (mID ==1)
        {
            jID = 2;
            fireIDs = new List<int> { 2, 4, 6, 8 };
        }
        mFire = UguiMaker.newRawImage("fire", transform, "magicdoor_texture", "fire_" + jID, true);
        mFire.transform.localPosition = new Vector3(8, 17, 0);
        UnityEngine.UI.RawImage mFirea = UguiMaker.newRawImage("firetop", transform, "magicdoor_texture", "fire_top", true);
        StartCoroutine("TPlayFire");
 
    }

    /// <summary>
    /// Id 1 begins at index 1, so its first swap shows fire_4. jID % 4 keeps the index inside the
    /// list.
    /// </summary>
    IEnumerator TPlayFire()
    {
        int jID = 0;
        if(mID==1)
        {
            jID = 1;
        }
        while(true)
        {
            mFire.texture = ResManager.GetTexture("magicdoor_texture", "fire_" + fireIDs[jID%4], LoadResourcesEnum.Ab);
            jID++;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
