/*
 * Fills the order panel with one row per order fetched from the server, cloned from a hidden
 * "prefab" child and stacked 330 units apart, with link images between rows. Show fetches only
 * when no rows exist, so a refresh needs DestroyItems first, as StudyInfo_Order_Item does after
 * deleting an order. The shared empty-state image is shown before the request and hidden once rows
 * are built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StudyInfo_Order : MonoBehaviour
{
    List<StudyInfo_Order_Item> mItems = new List<StudyInfo_Order_Item>();
    List<Image> mLinks = new List<Image>();

    public void Show()
    {
        // The 0.8 scale is assigned rather than multiplied, so repeated Show calls do not compound
        // it.
        if (Common.gIsMinProcess)
        {
            transform.localScale = Vector3.one * 0.8f;
        }

        // Without a network nothing is fetched or built, and the empty image is not updated here.
        if (!IsConnect.NetAvailable)
        {
            return;
        }

        Transform prefab = transform.Find("prefab");
        prefab.gameObject.SetActive(false);


        //初始化
        if (mItems.Count == 0)
        {
            // The empty image is shown up front and stays if the reply has no orders, since it is
            // hidden only after rows are created.
            StudyInfoCtl.instance.ShowEmpty(true);

            Global.Get().ShowLoading();
            // The callback parses the JSON into an array of toc_data_myorder, and the loading
            // overlay is hidden as soon as parsing returns, whatever the data.
            ServerManager.Instance.GetAsync(ServerUrl.MyOrder, tos_default.New().AddUserId(), json =>
            {
                toc_default<toc_data_myorder[]> toc = JsonManager.Json2Object<toc_default<toc_data_myorder[]>>(json);

                Global.Get().HideLoading();
                if (toc.Data != null && 0 < toc.Data.Length)
                {
                    for (int i = 0; i < toc.Data.Length; i++)
                    {
                        GameObject go = GameObject.Instantiate(prefab.gameObject);
                        go.SetActive(true);
                        go.gameObject.name = "item" + i.ToString();
                        go.transform.SetParent(transform);
                        go.transform.localScale = Vector3.one;

                        // Row i sits at y = −330 × i, so rows 0, 1 and 2 sit at 0, −330 and −660.
                        go.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, -330 * i, 0);
                        StudyInfo_Order_Item item = go.GetComponent<StudyInfo_Order_Item>();
                        item.SetData(toc.Data[i]);
                        mItems.Add(item);
                        // Link marks are added between items, not above the first; they are kept in
                        // mLinks so DestroyItems removes them too.
                        if (i != 0)
                        {
                            // 添加连接标识
                            Image img1 = UguiMaker.newImage("link", transform, "online_sprite", "link");
                            Image img2 = UguiMaker.newImage("link", transform, "online_sprite", "link");
                            mLinks.Add(img1);
                            mLinks.Add(img2);
                            img1.rectTransform.anchorMin = new Vector2(0.5f, 1.0f);
                            img1.rectTransform.anchorMax = new Vector2(0.5f, 1.0f);
                            img2.rectTransform.anchorMin = new Vector2(0.5f, 1.0f);
                            img2.rectTransform.anchorMax = new Vector2(0.5f, 1.0f);
                            // The pair of link images sits at x ±572, level with the top of row i,
                            // between that row and the one above.
                            img1.rectTransform.anchoredPosition = new Vector3(-572f, go.GetComponent<RectTransform>().anchoredPosition3D.y, 0);
                            img2.rectTransform.anchoredPosition = new Vector3(572f, go.GetComponent<RectTransform>().anchoredPosition3D.y, 0);
                        }
                    }

                    // Panel height covers the last row plus its 330 height and a 5 margin, e.g.
                    // three rows give 660 + 330 + 5 = 995, so the scroll view can reach every row.
                    GetComponent<RectTransform>().sizeDelta = new Vector2(Common.gWidth, Mathf.Abs(mItems[mItems.Count - 1].GetComponent<RectTransform>().anchoredPosition.y) + 330.0f + 5.0f);

                    if (0 < mItems.Count)
                    {
                        StudyInfoCtl.instance.ShowEmpty(false);
                    }
                }
            });
        }
    }

    /// <summary>
    /// 清空item
    /// </summary>
    public void DestroyItems()
    {
        // Null checks skip rows already destroyed, and both lists are cleared so the next Show
        // fetches again.
        for (int i = mItems.Count - 1; i >= 0; i--)
        {
            if (null != mItems[i])
            {
                Destroy(mItems[i].gameObject);
            }
        }
        mItems.Clear();
        for (int i = mLinks.Count - 1; i >= 0; i--)
        {
            if (null != mLinks[i])
            {
                Destroy(mLinks[i].gameObject);
            }
        }
        mLinks.Clear();
    }
}
