/*
 * Builds the pieces of one cake picture as UI images under this GameObject. Init starts TInit,
 * which copies the GameObject's name into cakenum and calls InitCake(1). InitCake makes a
 * container child and fills it with four images, each named from cakenum, the layout number and a
 * piece index, and placed at that layout's fixed positions.
 */
using System.Collections;
using UnityEngine;

public class DACCake : MonoBehaviour
{
    /// <summary>
    /// 题目编号
    /// </summary>
    [HideInInspector]
    public int type = 0;
    /// <summary>
    /// Filled from the GameObject name in TInit and used as the prefix of every piece's sprite and
    /// object name; it stays empty until Init runs.
    /// </summary>
    [HideInInspector]
    public string cakenum = string.Empty;

    public void Init(int _cakenum = 0)
    {
        // StartCoroutine runs TInit up to its first yield inside this call, so cakenum is read and
        // the pieces exist before Init returns; the GameObject must already carry its final name.
        StartCoroutine(TInit());
    }

    IEnumerator TInit()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        // The name is read only at this point, so renaming the object after Init does not change
        // the names of pieces already built.
        cakenum = gameObject.name;
        InitCake(1);
        yield return new WaitForSeconds(0.1f);

    }

    /// <summary>
    /// Only layout 1 is left active; any other number builds a hidden container, and a number
    /// outside 1 to 6 still creates the empty container because the switch falls to default.
    /// </summary>
    void InitCake(int _type = 0)
    {
        // The container is first named after the layout number, then InitGameObj is given this
        // object's name plus the number, so for an object named 3 and layout 1 it is passed 3_1.
        var temp = UguiMaker.newGameObject(_type.ToString(), transform).transform;
        UguiMaker.InitGameObj(temp.gameObject, transform, name + "_" + _type, Vector3.zero, Vector3.one);
        if (_type != 1)
        {
            temp.gameObject.SetActive(false);
        }
        switch (_type)
        {
            case 1:

                #region 解析
                // Prefix shared by the four pieces: with cakenum 3 and layout 1 it is 3_1_, giving
                // piece names 3_1_1 to 3_1_4.
                string cakeStr = cakenum + "_" + _type + "_";
                int num_4 = 1;
                // One local position per piece in piece order; entry i-1 belongs to piece i, so
                // the list must keep exactly four entries for the loop below.
                var posList_4 = new System.Collections.Generic.List<Vector3>();
                posList_4.Add(new Vector3(-137, 75, 0));
                posList_4.Add(new Vector3(71, 75, 0));
                posList_4.Add(new Vector3(-137, -119, 0));
                posList_4.Add(new Vector3(71, -119, 0));
                for (int i = 1; i <= 4; i++)
                {
                    // The post-increment uses num_4 before adding one, so the suffix runs 1 to 4
                    // in step with i.
                    string name_4 = cakeStr + (num_4++).ToString();
                    // The same string is passed as the sprite key in dividingacake_sprite and, in
                    // the next call, as the object name.
                    var tImg_4 = UguiMaker.newImage(string.Empty, temp, "dividingacake_sprite", name_4, false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg_4.gameObject, temp, name_4, posList_4[i - 1], Vector3.one);
                }

                #endregion

                break;

            case 2:

                #region 解析
                // Layouts 2 to 6 repeat the pattern of layout 1 with their own coordinates; the
                // layout number in the prefix keeps their piece names apart from other layouts of
                // the same cake.
                string cakeStr1 = cakenum + "_" + _type + "_";
                var posList = new System.Collections.Generic.List<Vector3>();
                posList.Add(new Vector3(-33f, 74.6f, 0));
                posList.Add(new Vector3(69f, -21.4f, 0));
                posList.Add(new Vector3(-35f, -118.4f, 0));
                posList.Add(new Vector3(-137f, -21f, 0));
                int num_1 = 1;
                for (int i = 1; i <= 4; i++)
                {
                    string name_1 = cakeStr1 + (num_1++).ToString();
                    var tImg_1 = UguiMaker.newImage(string.Empty, temp, "dividingacake_sprite", name_1, false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg_1.gameObject, temp, name_1, posList[i - 1], Vector3.one);
                }

                #endregion

                break;

            case 3:

                #region 解析
                string cakeStr3 = cakenum + "_" + _type + "_";
                var posList3 = new System.Collections.Generic.List<Vector3>();
                posList3.Add(new Vector3(-135, -22.7f, 0));
                posList3.Add(new Vector3(-134, -21.2f, 0));
                posList3.Add(new Vector3(72, -22, 0));
                posList3.Add(new Vector3(70, -22.7f, 0));
                int num_2 = 1;
                for (int i = 1; i <= 4; i++)
                {
                    string name_2 = cakeStr3 + (num_2++).ToString();
                    var tImg_2 = UguiMaker.newImage(string.Empty, temp, "dividingacake_sprite", name_2, false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg_2.gameObject, temp, name_2, posList3[i - 1], Vector3.one);
                }

                #endregion

                break;

            case 4:

                #region 解析
                string cakeStr4 = cakenum + "_" + _type + "_";
                var posList4 = new System.Collections.Generic.List<Vector3>();
                posList4.Add(new Vector3(-136, -21f, 0));
                posList4.Add(new Vector3(-135, -21f, 0));
                posList4.Add(new Vector3(70, -21f, 0));
                posList4.Add(new Vector3(70, -21f, 0));
                int num_3 = 1;
                for (int i = 1; i <= 4; i++)
                {
                    string name_3 = cakeStr4 + (num_3++).ToString();
                    var tImg_3 = UguiMaker.newImage(string.Empty, temp, "dividingacake_sprite", name_3, false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg_3.gameObject, temp, name_3, posList4[i - 1], Vector3.one);
                }

                #endregion

                break;

            case 5:

                #region 解析
                string cakeStr5 = cakenum + "_" + _type + "_";
                var posList5 = new System.Collections.Generic.List<Vector3>();
                posList5.Add(new Vector3(-32f, 122f, 0));
                posList5.Add(new Vector3(-32.8f, 25f, 0));
                posList5.Add(new Vector3(-33f, -71f, 0));
                posList5.Add(new Vector3(-33f, -167f, 0));
                int num_5 = 1;
                for (int i = 1; i <= 4; i++)
                {
                    string name_5 = cakeStr5 + (num_5++).ToString();
                    var tImg_5 = UguiMaker.newImage(string.Empty, temp, "dividingacake_sprite", name_5, false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg_5.gameObject, temp, name_5, posList5[i - 1], Vector3.one);
                }

                #endregion

                break;

            case 6:

                #region 解析
                string cakeStr6 = cakenum + "_" + _type + "_";
                var posList6 = new System.Collections.Generic.List<Vector3>();
                posList6.Add(new Vector3(-189f, -23f, 0));
                posList6.Add(new Vector3(-85f, -23f, 0));
                posList6.Add(new Vector3(19f, -22f, 0));
                posList6.Add(new Vector3(123f, -23.1f, 0));
                int num_6 = 1;
                for (int i = 1; i <= 4; i++)
                {
                    string name_6 = cakeStr6 + (num_6++).ToString();
                    var tImg_6 = UguiMaker.newImage(string.Empty, temp, "dividingacake_sprite", name_6, false, LoadResourcesEnum.Ab);
                    UguiMaker.InitGameObj(tImg_6.gameObject, temp, name_6, posList6[i - 1], Vector3.one);
                }

                #endregion

                break;

            default:
                break;
        }

    }

    /// <summary>
    /// Stops TInit if the object is disabled during its closing wait; the pieces already built stay
    /// in place.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
