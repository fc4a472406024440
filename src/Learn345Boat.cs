/*
 * Builds and drives one boat item in a Unity scene. setData places a row of animated characters, a
 * flag image with a hidden number sprite, the boat background and a wave image under this
 * transform. setNum later swaps the flag sprite, shows the number and plays the success animation.
 * playErr plays the error animation, and getBoatPos returns a fixed position picked by the boat id
 * stored in setData.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Learn345Boat : MonoBehaviour {
    private float speed;
    /// <summary>
    /// Filled by setData and walked by playSuc and playErr, so those two do nothing before setData
    /// runs.
    /// </summary>
    private List<Learn345Spine> spines = new List<Learn345Spine>();
    public int mBoatId { get; set; }
    public int mNum { get; set; }
    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () {
	    // mVave is only assigned at the end of setData, so the counter starts advancing once the
	    // boat is built.
	    if(null != mVave){
            speed += 0.004f;

        }
	}
    public Image qi { get; set; }
    private Image numImage { get; set; }
    private RawImage mVave { get; set; }
    public void setData(int _boatIndex, int _num, List<string> prefabs, Dictionary<string, int> prefabIds, Dictionary<string, float> prefabScales){

        mBoatId = _boatIndex;
        mNum = _num;


        float spaceX = 100;
        float y = -368 + (736 - ((mNum - 1) * spaceX + mNum * 100)) / 2 + 200;
        // The first character's x is fixed by count: 3 starts at -150, 4 at -192, any other count
        // at -250.
        y = -250;
        if (mNum == 3)
        {
            y = -150;
        }
        else if(mNum == 4){
            y = -192;
        }
        Vector3 spineBeginPos = new Vector3(y, -124, 0);
        // prefabs needs at least mNum names, and each name must be a key in prefabIds and
        // prefabScales. Example: with 3 characters, x runs -150, -50, 50 at y -124, and a rabbit
        // sits 50 higher.
        for (int i = 0; i < mNum; i++) {
            Learn345Ctr.mTransform.playSomethingShow();
            Learn345Spine spine = ResManager.GetPrefab("learn345_prefab", prefabs[i]).AddComponent<Learn345Spine>();
            Vector3 pos = new Vector3(i * spaceX, 0, 0);
            if (prefabs[i] == "rabbit") {
                pos += new Vector3(0, 50, 0);
            }
            GameObject obj = UguiMaker.InitGameObj(spine.gameObject, transform, "spine_" + prefabs[i], spineBeginPos + pos, Vector3.one * prefabScales[prefabs[i]]);

            spine.setData(prefabs[i], prefabIds[prefabs[i]]);
            spine.SetSpineName(true);
            spine.PlayIdle();
            spines.Add(spine);
        }


        qi = UguiMaker.newImage("qi", transform, "learn345_sprite", "qi_boat");
        qi.transform.localPosition = new Vector3(-384, 32);
        // The number sprite is named "default" plus mNum and stays hidden until setNum.
        numImage = UguiMaker.newImage("num", transform, "public", "default" + mNum, true);
        numImage.transform.localScale = Vector3.one * 0.5f;
        numImage.transform.localPosition = qi.transform.localPosition + new Vector3(0, 16);
        numImage.enabled = false;
        BoxCollider2D boxCollider = qi.gameObject.AddComponent<BoxCollider2D>();
        boxCollider.size = new Vector2(100, 100);

        RawImage boat = UguiMaker.newRawImage("bg", transform, "learn345_texture", "boat");
        boat.uvRect = new Rect(0, 0, 1, 0.99f);
    
        // The wave texture follows the boat index; for example, index 2 loads "vave_boat_2".
        mVave = UguiMaker.newRawImage("vave", transform, "learn345_texture", "vave_boat_" + _boatIndex);
        mVave.transform.localPosition = new Vector3(-23, -134);
    }
    /// <summary>
    /// Call setData first, since qi and numImage are only created there.
    /// </summary>
    public void setNum(){
        qi.sprite = ResManager.GetSprite("learn345_sprite", "qi_button");
        numImage.enabled = true;
        playSuc();
    }

    public void playSuc(){
        for(int i = 0; i < spines.Count; i ++){
            Learn345Spine spine = spines[i];
            spine.PlaySuc();
        }
    }
    public void playErr(){
        for (int i = 0; i < spines.Count; i++) {
            Learn345Spine spine = spines[i];
            spine.PlayErr();
        }
    }
    public Vector3 getBoatPos(int boatIndex) {
        Vector3 pos = Vector3.zero;
        // Picks on mBoatId rather than the argument; ids other than 1 to 3 return Vector3.zero.
        switch (mBoatId) {
            case 1:
                pos = new Vector3(130, 156);
                break;
            case 2:
                pos = new Vector3(-165, 5);
                break;
            case 3:
                pos = new Vector3(227, -135);
                break;
        }
        return pos;
    }
}
