/*
 * Holds one medal outline that a station can be dropped on. Init sets the medal id and size,
 * builds the image and collider once, and rescales both for the size. SetMedalSprite swaps the
 * outline for the medal, and PlayShow pops the place in with a spin.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CollectMedalPlace : MonoBehaviour
{
    public RectTransform mRtran;
    public RectTransform mRtranRoot;
    private Image mPlace;
    BoxCollider mBox;
    public int mdata_size;
    public int mdata_id;
    public bool is_finish = false;

    void Start()
    {
    }
    public void Init(int size, int id)
    {
        this.gameObject.SetActive(true);
        this.transform.localScale = Vector3.one;
        this.transform.localEulerAngles = Vector3.zero;
        this.is_finish = false;
        this.mdata_size = size;
        this.mdata_id = id;
        // Children and collider are built on the first Init only; later calls change just the
        // sprite, scale and collider size.
        if (null == this.mPlace)
        {
            this.mRtran = this.gameObject.GetComponent<RectTransform>();
            this.mRtranRoot = UguiMaker.newGameObject("mRtranRoot", this.transform).GetComponent<RectTransform>();
            this.mPlace = UguiMaker.newImage("mPlace", this.mRtranRoot, "collectmedal_sprite", "place-" + id,true,LoadResourcesEnum.Ab);
            this.mPlace.GetComponent<RectTransform>().sizeDelta = new Vector2(278, 278);
            this.mBox = this.gameObject.AddComponent<BoxCollider>();
        }
        this.mPlace.sprite = ResManager.GetSprite("collectmedal_sprite", "place-" + id, LoadResourcesEnum.Ab);
        // Sizes 0, 1, 2 scale the image root and the 278 collider to 1, 0.8, 0.6, so the hit area
        // matches what is shown.
        switch (size)
        {
            case 0:
                this.mRtranRoot.localScale = Vector3.one;
                this.mBox.size = new Vector3(278, 278, 1);
                break;
            case 1:
                this.mRtranRoot.localScale = new Vector3(0.8f, 0.8f, 1);
                this.mBox.size = new Vector3(278, 278, 1) * 0.8f;
                break;
            case 2:
                this.mRtranRoot.localScale = new Vector3(0.6f, 0.6f, 1);
                this.mBox.size = new Vector3(278, 278, 1) * 0.6f;
                break;
        }
        this.BoxEnable(true);
    }

    public void SetMedalSprite()
    {
        this.mPlace.sprite = ResManager.GetSprite("collectmedal_sprite", "medal-" + mdata_id, LoadResourcesEnum.Ab);
    }
    public void BoxEnable(bool _enable)
    {
        this.mBox.enabled = _enable;
    }
    public void PlayShow()
    {
        StartCoroutine("TPlayShow");
    }
    IEnumerator TPlayShow()
    {
        // Scale grows from 0 to 1 with a sine bulge while rotation swings to 180 and back. It
        // scales this object rather than mRtranRoot, so the size scale survives.
        for (float i = 0; i < 1; i+=0.03f)
        {
            float p = Mathf.Sin(3.1415926f * i);
            this.mRtran.localEulerAngles = new Vector3(0, 0, p * 180);
            this.mRtran.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, i) + new Vector3(p * 0.5f, p * 0.3f, 0);
            yield return new WaitForSeconds(0.01f);
        }
        this.mRtran.localEulerAngles = Vector3.zero;
        this.mRtran.localScale = Vector3.one;
    }
}
