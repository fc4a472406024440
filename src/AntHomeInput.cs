/*
 * A pop-up keypad of four digit keys: Init builds the background and the keys, pressing a key
 * tints its background and releasing it sends its digit to AntHomeCtr.mTransform.setNumtoHouth,
 * and a mouse press anywhere except on a key hides the pad through close.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AntHomeInput : MonoBehaviour
{

    public AntHomeInput()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }



    // Update is called once per frame
    private void Update()
    {
        // A click closes the pad when the ray at the pointer hits nothing, or hits any collider
        // whose name before the first underscore is not num, so only presses on the num_ keys keep
        // it open.
        if (Input.GetMouseButtonDown(0))
        {
            if (!gameObject.active)
            {
                return;
            }
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D[] hit = Physics2D.RaycastAll(pos, Vector2.zero);
            if (hit != null)
            {
                if (hit.Length < 1)
                {
                    close();
                }
                else
                {
                    for (int i = 0; i < hit.Length; i++)
                    {
                        GameObject go = hit[i].collider.gameObject;
                        string name = go.name.Split(new char[] { '_' })[0];
                        if (name != "num")
                        {
                            close();
                            break;
                        }
                    }
                }
            }
            else
            {
                close();
            }

        }
    }



    public void Init()
    {
        Image bg = UguiMaker.newImage("bg", transform, "anthome_sprite", "inputbg");

        bg.type = Image.Type.Sliced;
        bg.rectTransform.sizeDelta = new Vector2(327.2f, 87f);
        bg.rectTransform.anchoredPosition = new Vector2(-38f, 0);
        // Keys are placed right to left: key 1 at x = 74, then 0 and −74, and key 4 at −148, each
        // with a 70×65 collider that matches its background for the raycast and the event
        // listener.
        Vector3 beginpos = new Vector3(74, 0, 0);
        for (int i = 0; i < 4; i++)
        {
            int num = i + 1;
            GameObject go = UguiMaker.newGameObject("num_" + num, transform);
            Image inputItemBg = UguiMaker.newImage("inputItemBg", go.transform, "anthome_sprite", "inputItemBg");
            inputItemBg.color = new Color(112 / 255f, 173 / 255f, 60 / 255f);
            inputItemBg.type = Image.Type.Sliced;
            inputItemBg.rectTransform.sizeDelta = new Vector2(70, 65);
            Image Img = UguiMaker.newImage("num", go.transform, "anthome_sprite", "input" + num);
            go.transform.localPosition = beginpos + new Vector3(-i * 74, 0, 0);
            BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(70, 65);
            EventTriggerListener.Get(go).onDown = onChooseDown;
            EventTriggerListener.Get(go).onUp = onChooseUp;
        }
    }

    void onChooseDown(GameObject go)
    {
        Image bgImage = getBgImage(go);
        bgImage.color = new Color(66 / 255f, 115 / 255f, 40 / 255f);
    }

    void onChooseUp(GameObject go)
    {

        // The digit is the text after the underscore in the key's name, so one of the strings "1"
        // to "4" set in Init.
        AntHomeCtr.mTransform.setNumtoHouth(go.name.Split(new char[] { '_' })[1]);
        Image bgImage = getBgImage(go);
        bgImage.color = new Color(112 / 255f, 173 / 255f, 60 / 255f);
    }

    Image getBgImage(GameObject go)
    {
        // Depends on the child name inputItemBg given in Init; both tint handlers look the
        // background up through it.
        return go.transform.Find("inputItemBg").gameObject.GetComponent<Image>();
    }

    public void show()
    {
        gameObject.active = true;
    }

    public void close()
    {
        gameObject.active = false;
    }
}
