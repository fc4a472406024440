/*
 * Shows nine copies of one fruit sprite as child images named "0" to "8". The box is set up for a
 * guessing level. Init must run first to fill the sprites. InitGuanka1 then hides one random child
 * and stores its index in mdata_temp_hide_name, and both ShowAll and PlayTipAnim read that index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FruitPartyBox : MonoBehaviour {
    public RectTransform mRtran;

    public int mdata_fruitid;

    public int mdata_temp_hide_name;

    public void Init(int fruit_id) {
        mRtran = base.gameObject.GetComponent<RectTransform>();
        mdata_fruitid = fruit_id;

        // Each child is found by its index used as a name. The sprite name is "fruit" plus the id,
        // so id 3 gives "fruit3".
        for(int i = 0; i < 9; i++) {
            Image img = base.transform.Find(i.ToString()).GetComponent<Image>();
            img.sprite = ResManager.GetSprite("fruitparty_sprite", "fruit"+fruit_id.ToString(), LoadResourcesEnum.Ab);
        }
    }

    /// <summary>
    /// 坑爹滴关卡1
    /// </summary>
    public void InitGuanka1() {
        // Range(0, 1000) returns 0 to 999, and the modulo keeps the index within 0 to 8. For
        // example, 500 gives 5.
        mdata_temp_hide_name = UnityEngine.Random.Range(0, 1000)%9;
        base.transform.Find(mdata_temp_hide_name.ToString()).gameObject.SetActive(false);
    }

    public void HideGuanka1Fruit() {
        base.transform.Find("6").gameObject.SetActive(false);
    }

    public void ShowAll() {
        StartCoroutine("TShowAll");
    }

    private IEnumerator TShowAll() {
        var scale1 = this.transform.Find("1").localScale;
        var t = this.transform.Find(mdata_temp_hide_name.ToString());
        if(null != t) {
            t.gameObject.SetActive(true);
            // In about ten steps, the scale grows from zero towards child "1"'s scale, and the
            // sine term adds up to 0.5 at the midpoint for an overshoot pop. The last line snaps
            // it to the exact size.
            for(float i = 0f; i < 1f; i += 0.1f) {
                var p = 0.5f * Mathf.Sin(180f * i * Mathf.Deg2Rad);
                var scale = Vector3.Lerp(Vector3.zero, scale1, i) + new Vector3(p, p, 0);
                t.localScale = scale;
                yield return new WaitForSeconds(0.01f);
            }
            t.localScale = scale1;
        }
    }

    public void PlayTipAnim() {
        StartCoroutine("TPlayTipAnim");
    }

    private IEnumerator TPlayTipAnim() {
        var scale1 = this.transform.Find("1").localScale;
        Transform t = null;
        List<Transform> ts = new List<Transform>();
        Dictionary<Transform, Vector3> poss = new Dictionary<Transform, Vector3>();
        // Visible children go into ts for the first bounce and the hidden one into t for the
        // second. Every start position is saved so each fruit can be restored.
        for(int i=0; i<9; i++) {
            if(i == mdata_temp_hide_name) {
                t = this.transform.Find(mdata_temp_hide_name.ToString());
                poss.Add(t, t.localPosition);
            } else {
                Transform t1 = this.transform.Find(i.ToString());
                ts.Add(t1);
                poss.Add(t1, t1.localPosition);
            }
        }
        yield return new WaitForSeconds(1f);
        for(float i = 0f; i < 1f; i += 0.03f) {
            for(int j = 0; j < ts.Count; j++) {
                // A sine over 0 to 180 degrees lifts each fruit up to 80 units at mid-loop and
                // back down.
                ts[j].transform.localPosition = poss[ts[j]] + new Vector3(0, 80 * Mathf.Sin(180f * i * Mathf.Deg2Rad), 0);
            }
            yield return new WaitForSeconds(0.01f);
        }
        for(int j = 0; j < ts.Count; j++) {
            ts[j].transform.localPosition = poss[ts[j]];
        }

        // After two seconds, only the hidden fruit bounces.
        yield return new WaitForSeconds(2f);
        for(float i = 0f; i < 1f; i += 0.03f) {
            t.transform.localPosition = poss[t] + new Vector3(0, 80 * Mathf.Sin(180f * i * Mathf.Deg2Rad), 0);
            yield return new WaitForSeconds(0.01f);
        }
        t.transform.localPosition = poss[t];
    }
}
