/*
 * Lazily attaches a single UIWidgetManager to the "top" child of the scene canvas on the first
 * Get, then returns that same instance on later calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWidgetManager : MonoBehaviour
{
    private static UIWidgetManager instance;


    public static UIWidgetManager Get()
    {
        if (instance == null)
        {
            instance = Global.Get().mCanvasScene.Find("top").gameObject.AddComponent<UIWidgetManager>();
        }

        return instance;
    }





    public void UpdateFlow(int byte_len)
    {
    }


    public void UpdateFlow(float liu_liang)
    {

    }

}
