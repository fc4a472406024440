/*
 * Shows a platform sprite with a 160 by 140 collider that slides up into place: setData stores the
 * target and starts the platform 200 units below it, and show then raises it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LearnTallOrShortPlace : MonoBehaviour
{

    //玩家的角色对象
    public LearnTallOrShortSpine currSpine { get; set; }
    Vector3 endPos { get; set; }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void setData(Vector3 _pos)
    {
        // currSpine is cleared on every setData; setCurrSpine assigns it later.
        this.currSpine = null;
        endPos = _pos;
        Image image = UguiMaker.newImage("placebg", this.transform, "learntallorshort_sprite", "pushPlace");
        BoxCollider2D box = this.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(160, 140);
        this.transform.localPosition = endPos + new Vector3(0, -200, 0);
    }

    public void setCurrSpine(LearnTallOrShortSpine _spine)
    {
        this.currSpine = _spine;
    }
    public void show()
    {
        StartCoroutine(TShow());
    }

    IEnumerator TShow()
    {
        Vector3 pos1 = this.transform.localPosition;
        Vector3 pos2 = endPos;
        // A linear move in about 20 steps of 0.05, then a snap onto endPos.
        for (float i = 0; i < 1f; i += 0.05f)
        {
            this.transform.localPosition = Vector3.Lerp(pos1, pos2, i);
            yield return new WaitForSeconds(0.01f);
        }
        this.transform.localPosition = pos2;
    }
}
