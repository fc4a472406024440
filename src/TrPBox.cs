/*
 * Slides a box from initPos to tarPos with an eased motion when it is initialized. For id 0 it
 * also marks the box as taken, records three TriangleOrder entries and draws three triangle
 * images. Callers must set initPos and tarPos before Init, because Move copies them when it
 * starts.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TrPBox : MonoBehaviour {

    public bool isTake = false;
    [HideInInspector]
    public List<TriangleOrder> trList = null;
    [HideInInspector]
    public Vector3 initPos = Vector3.zero;
    [HideInInspector]
    public Vector3 tarPos = Vector3.zero;

    // init
    public void Init(int _id = -1) {
        // Only id 0 gets content; any other id, including the default -1, just slides.
        if(_id == 0) {
            isTake = true;
            trList = new List<TriangleOrder>() {
                new TriangleOrder(0,0),
                new TriangleOrder(9,0),
                new TriangleOrder(4,3),
            };
            InitShape();
        }
        CtrlMove();
    }
    private void InitShape() {
        Image img = null;
        Vector3[] v = new Vector3[3]{ new Vector3(0,24,0), new Vector3(-24,-21,0),new Vector3(24,-21,0)};

        Transform tr = UguiMaker.newGameObject("triangle", transform).transform;
        UguiMaker.InitGameObj(tr.gameObject, transform, "exp", new Vector3(0, 10, 0), Vector3.one * 1.4f);
        for (int i = 0; i < 3; i++) {
            img = UguiMaker.newImage(string.Empty, tr, "trianglespuzzle_sprite", "triangle",false,LoadResourcesEnum.Ab);
            UguiMaker.InitGameObj(img.gameObject, tr, i.ToString(), v[i], Vector3.one);
        }
        Transform _bt = transform.Find("box");
        // Moves the existing "box" child to the end of the sibling list so it draws over the
        // triangles.
        _bt.SetAsLastSibling();
    }

    public void CtrlMove(float _step = .08f) {
        StartCoroutine(Move(_step));
    }
    IEnumerator Move(float _step = .08f) {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        Vector3 _init = initPos;
        Vector3 _tar = tarPos;
        float p = 0;
        // Eases out with sin(π/2·i). With the default step of 0.08 this gives 13 frames, and the
        // last one (i=0.96) reaches p≈0.998, so the position is snapped to the target afterwards.
        for (float i = 0; i < 1; i += _step) {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            transform.localPosition = Vector3.Lerp(_init, _tar, p);
            yield return wf;
        }
        transform.localPosition = _tar;
    }
}
