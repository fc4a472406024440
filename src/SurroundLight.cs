/*
 * Builds a ring of PBLight points around a shape outline and flashes it once. Init reads the shape
 * from the object's name prefix and creates one light per fixed offset; LightShineCtrl brings the
 * ring to the front, fires every light and hides the ring half a second later.
 */
using UnityEngine;
using System.Collections;

//形を置いた後に表示されるライト
public class SurroundLight : MonoBehaviour
{
    public SurroundLight()
    {
    }

    private void OnEnable()
    {
    }

    public void Init()
    {
        LightTypeInitSet();
    }

    void LightTypeInitSet()
    {
        // Names like 'square_lights' give the prefix that picks the offset table: triangle 6
        // lights, rectangle 10, square 8, circle 8; any other prefix creates none.
        switch (name.Split('_')[0])
        {
            case "triangle":
                {
                    // Offsets are in the ring's local space; each light starts at the centre with
                    // unit scale and PBLight.Init receives its offset.
                    Vector3[] _lightPos = new Vector3[6] { new Vector3(-115f, -60f), new Vector3(-53f, 0f), new Vector3(13f, 63f), new Vector3(64f, 2f), new Vector3(121f, -60f), new Vector3(6f, -60f) };

                    for (int k = 0; k < _lightPos.Length;k++)
                    {
                        GameObject _go = UguiMaker.newGameObject("light" + k.ToString(),transform);
                        UguiMaker.InitGameObj(_go, transform, "light" + k.ToString(), Vector3.zero, Vector3.one);

                        PBLight pb = _go.AddComponent<PBLight>();

                        pb.Init(_lightPos[k]);
                    }
                }
                break;

            case "rectangle":
                {
                    Vector3[] _lightPos = new Vector3[10] { new Vector3(-140f, -53), new Vector3(-140f, 2f), new Vector3(-140f, 60f), new Vector3(-36f, 61f), new Vector3(51f, 61f), new Vector3(136f, 62f), new Vector3(136f, 0f), new Vector3(137f, -56), new Vector3(48f, -55), new Vector3(-38f, -56) };

                    for (int k = 0; k < _lightPos.Length; k++)
                    {
                        GameObject _go = UguiMaker.newGameObject("light" + k.ToString(), transform);
                        UguiMaker.InitGameObj(_go, transform, "light" + k.ToString(), Vector3.zero, Vector3.one);

                        PBLight pb = _go.AddComponent<PBLight>();

                        pb.Init(_lightPos[k]);
                    }
                }
                break;

            case "square":
                {
                    Vector3[] _lightPos = new Vector3[8] { new Vector3(-68f, -62f, 0), new Vector3(-68f, 0f), new Vector3(-70f, 65f), new Vector3(0f, 67f), new Vector3(67f, 67f), new Vector3(69f, 0f), new Vector3(69f, -65f), new Vector3(0f, -65f) };

                    for (int k = 0; k < _lightPos.Length; k++)
                    {
                        GameObject _go = UguiMaker.newGameObject("light" + k.ToString(), transform);
                        UguiMaker.InitGameObj(_go, transform, "light" + k.ToString(), Vector3.zero, Vector3.one);

                        PBLight pb = _go.AddComponent<PBLight>();

                        pb.Init(_lightPos[k]);
                    }
                }
                break;

            case "circle":
                {
                    Vector3[] _lightPos = new Vector3[8] { new Vector3(0f, -76f),new Vector3(61f, -46f), new Vector3(78f, 2f), new Vector3(57f, 50f), new Vector3(2f, 77f), new Vector3(-56f, 50f), new Vector3(-77f, 0f), new Vector3(-62f, -40f) };

                    for (int k = 0; k < _lightPos.Length; k++)
                    {
                        GameObject _go = UguiMaker.newGameObject("light" + k.ToString(), transform);
                        UguiMaker.InitGameObj(_go, transform, "light" + k.ToString(), Vector3.zero, Vector3.one);

                        PBLight pb = _go.AddComponent<PBLight>();

                        pb.Init(_lightPos[k]);
                    }

                }
                break;

            default:
                break;
        }

    }

    //ライトが反応
    public void LightShineCtrl()
    {
        //置かれた後に光るので一番手前に
        transform.SetAsLastSibling();

        //それぞれのライトが光を発生
        PBLight[] lights = GetComponentsInChildren<PBLight>();
        for (int k = 0; k < lights.Length; k++)
        {
            lights[k].CtrlLightShine();
        }

        //閉じる
        StartCoroutine(CloseLight());
    }

    //ライトを閉じる
    IEnumerator CloseLight()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

    //コルーチン強制停止
    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
