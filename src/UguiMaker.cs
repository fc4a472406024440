/*
 * Static helpers that create UI objects with a RectTransform under a parent and attach an Image,
 * RawImage, Button or Text, loading sprites and textures through ResManager. Each creator starts
 * from newGameObject, which parents without keeping world position and sets scale 1 and position
 * 0. InitGameObj renames, reparents and places an existing object and adds a RectTransform when it
 * is missing. Every newImage overload ends in the first one, whose bool sets raycastTarget.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// UGUI节点创建工具：每个节点都带RectTransform，挂在给定的父节点下，位置归零、缩放为1
/// </summary>
public static class UguiMaker
{
    /// <summary>
    /// 放到父节点下、改名、设置本地位置和缩放；没有RectTransform的会补上
    /// </summary>
    public static GameObject InitGameObj(this GameObject tar, Transform _parent, string _name)
    {
        return InitGameObj(tar, _parent, _name, Vector3.zero, Vector3.one);
    }
    public static GameObject InitGameObj(this GameObject tar, Transform _parent, string _name, Vector3 _pos)
    {
        return InitGameObj(tar, _parent, _name, _pos, Vector3.one);
    }
    public static GameObject InitGameObj(this GameObject tar, Transform _parent, string _name, Vector3 _pos, Vector3 _scale)
    {
        RectTransform rtran = tar.GetComponent<RectTransform>();
        // Adding a RectTransform to an object that has a plain Transform replaces that Transform.
        if (null == rtran)
            rtran = tar.AddComponent<RectTransform>();

        tar.name = _name;
        // The false argument keeps local values, so the position and scale set next are relative
        // to the parent.
        rtran.SetParent(_parent, false);
        // anchoredPosition3D is measured from the anchors, so it equals localPosition only while
        // anchors and pivot are centred, as they are on a new RectTransform.
        rtran.anchoredPosition3D = _pos;
        rtran.localScale = _scale;
        return tar;
    }

    public static GameObject newGameObject(string _name, Transform _parent)
    {
        GameObject obj = new GameObject(_name, typeof(RectTransform));
        RectTransform rtran = obj.GetComponent<RectTransform>();
        rtran.SetParent(_parent, false);
        rtran.localScale = Vector3.one;
        rtran.anchoredPosition3D = Vector3.zero;
        return obj;
    }
    public static GameObject newGameObject(string _name, Transform _parent, Vector3 _pos, Vector3 _scale)
    {
        GameObject obj = newGameObject(_name, _parent);
        // The object is parented twice to the same parent; this second call only adds the name,
        // position and scale.
        return InitGameObj(obj, _parent, _name, _pos, _scale);
    }
    public static T newGameObject<T>(string _name, Transform _parent) where T : Component
    {
        return newGameObject(_name, _parent).AddComponent<T>();
    }

    /// <summary>
    /// 图片：按图片原始大小，raycast决定能否被点中
    /// </summary>
    public static Image newImage(string name, Transform parent, string atlasPath, string spriteName, bool setNative = true, LoadResourcesEnum abloadType = LoadResourcesEnum.Ab)
    {
        Image result = newGameObject(name, parent).AddComponent<Image>();
        result.sprite = ResManager.GetSprite(atlasPath, spriteName, abloadType);
        // SetNativeSize always runs; despite its name, setNative only sets raycastTarget, so
        // passing false still sizes the image to the sprite but makes it ignore clicks.
        result.SetNativeSize();
        result.raycastTarget = setNative;
        return result;
    }
    //部分调用处给第5个参数起的名字是simple
    public static Image newImage(string name, Transform parent, string atlasPath, string spriteName, bool simple)
    {
        // A call with exactly five arguments resolves to this overload, and the bool becomes
        // raycastTarget.
        return newImage(name, parent, atlasPath, spriteName, simple, LoadResourcesEnum.Ab);
    }
    //部分调用处给后两个参数起的名字是result、resouceType
    public static Image newImage(string name, Transform parent, string atlasPath, string spriteName, bool? result, LoadResourcesEnum? resouceType)
    {
        // A null bool means raycast on, and a null loader means LoadResourcesEnum.Ab.
        return newImage(name, parent, atlasPath, spriteName,
            result.HasValue ? result.Value : true,
            resouceType.HasValue ? resouceType.Value : LoadResourcesEnum.Ab);
    }

    /// <summary>
    /// 在图片下面再建一张子图片
    /// </summary>
    public static Image newImage(this Image parent, string name, string atlasPath, string spriteName, bool raycast = true)
    {
        // Extension form: the new image becomes a child of the given image, with raycast on by
        // default.
        return newImage(name, parent.transform, atlasPath, spriteName, raycast, LoadResourcesEnum.Ab);
    }

    /// <summary>
    /// 贴图：按贴图原始大小，raycast决定能否被点中
    /// </summary>
    public static RawImage newRawImage(string _name, Transform _parent, string ab_name, string texture_name, bool raycast = true)
    {
        RawImage result = newGameObject(_name, _parent).AddComponent<RawImage>();
        result.texture = ResManager.GetTexture(ab_name, texture_name, LoadResourcesEnum.Ab);
        result.SetNativeSize();
        result.raycastTarget = raycast;
        return result;
    }

    /// <summary>
    /// 按钮：图片加Button，Button的目标图就是这张图片
    /// </summary>
    public static Button newButton(string name, Transform parent, string atlasPath, string spriteName, LoadResourcesEnum abloadType = LoadResourcesEnum.Ab)
    {
        // true is passed so the image is a raycast target, which the Button needs in order to get
        // clicks.
        Image img = newImage(name, parent, atlasPath, spriteName, true, abloadType);
        Button btn = img.gameObject.AddComponent<Button>();
        btn.targetGraphic = img;
        return btn;
    }

    /// <summary>
    /// 文本：游戏字体
    /// </summary>
    public static Text newText(string _name, Transform _parent)
    {
        Text text = newGameObject(_name, _parent).AddComponent<Text>();
        // If Global.instance is null, the font is left unset.
        if (null != Global.instance)
            text.font = Global.instance.mFontKimi;
        return text;
    }
    /// <summary>
    /// 文本：界面字体，font_type 为1时用大号界面字体
    /// </summary>
    public static Text newTextUI(string _name, Transform _parent, int font_type = 0)
    {
        Text text = newGameObject(_name, _parent).AddComponent<Text>();
        // font_type 1 picks mFontUI_Big, and any other value picks mFontUI_Default.
        if (null != Global.instance)
            text.font = 1 == font_type ? Global.instance.mFontUI_Big : Global.instance.mFontUI_Default;
        return text;
    }
}
