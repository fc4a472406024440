/*
 * Plays a left-to-right fill reveal of this object's Image each time it is enabled, then
 * deactivates itself. OnDisable resets the fill to zero, so every re-enable replays the reveal.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrPKnife : MonoBehaviour {

    private Image img { get; set; }

    /// <summary>
    /// Init must have run first; an enable that happens before Init starts nothing.
    /// </summary>
    public void OnEnable() {
        if(img != null) {
            StartCoroutine(TFill());
        }
    }
    // init 
    public void Init() {
        if(img == null) {
            img = GetComponent<Image>();
            img.type = Image.Type.Filled;
            img.fillMethod = Image.FillMethod.Horizontal;
            img.fillOrigin = (int)Image.OriginHorizontal.Left;
            img.fillAmount = 0f;
        }
    }
    System.Collections.IEnumerator TFill() {
        WaitForSeconds wfs = new WaitForSeconds(0.01f);
        float p = 0;
        // A step of 0.06 gives about 17 eased frames, 0.01 s apart.
        for (float i = 0; i <= 1; i += 0.06f) {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            img.fillAmount = p;
            yield return wfs;
        }
        img.fillAmount = 1f;
        gameObject.SetActive(false);
    }
    private void OnDisable() {
        if(img != null) {
            img.fillAmount = 0f;
        }
    }
}
