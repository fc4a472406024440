/*
 * Keeps the given id and builds an up image and a down image under this object when setData is
 * called; chooseButton is one static slot shared by every instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class PullingRadishButton : MonoBehaviour
{
    public static Image chooseButton
    {
        get;
        set;
    }
    public int mID
    {
        get;
        set;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void setData (int _id) {
        mID = _id;
        List<string> _list = new List<string>() { "up" , "down"};
        Vector3 _pos= new Vector3(0,40,0);
        for (int i = 0; i < 2; i++) {
            Image _butn = UguiMaker.newImage("button_" + _list[i], transform, "pullingradish_sprite", "button_" + _list[i],true, LoadResourcesEnum.Ab);
            // The two images are 80 apart vertically: up (i = 0) sits at y 40 and down (i = 1) at
            // y -40.
            _butn.transform.localPosition = _pos + new Vector3(0, -i*80,0);
            // Each image gets a 60 by 50 2D collider as its physics hit area.
            BoxCollider2D _box= _butn.gameObject.AddComponent<BoxCollider2D>();
            _box.size = new Vector2(60,50);
        }
    }
}
