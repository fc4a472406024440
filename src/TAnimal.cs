/*
 * Sets up an animal made of a Spine body and a separately placed head, both loaded from the
 * takeboat_prefab bundle by this object's name. Animation calls are forwarded to TAnimalBody and
 * TAnimalHead. InitAnimal puts a hidden body under this object and a head under the _index-th
 * child of a given window; for the animal named by _na it shows the body, starts its walk-in and
 * makes the head transparent. SInitAnimal sets up only the body and walks it in, and ShowHead
 * later creates the head or moves it. Both init paths end by applying a per-animal vertical
 * offset.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;

public class TAnimal : MonoBehaviour
{
    #region
    /// <summary>
    /// Set by the init methods, which the Play_ forwarders rely on. After SInit, T_Head stays null
    /// until ShowHead runs.
    /// </summary>
    TAnimalBody T_Body { get; set; }
    TAnimalHead T_Head { get; set; }

    static Dictionary<string, int> dti;
    static Dictionary<string, int> dtj;

    #endregion

    #region  方法区

    /// <summary>
    /// 初始化动物
    /// </summary>
    public void Init(Transform winP = null, int _index = 0, string _name = null)
    {
        InitAnimal(winP, _index, _name);
    }

    /// <summary>
    /// twin must be non-null with at least _index+1 children, because both branches call GetChild
    /// on it.
    /// </summary>
    private void InitAnimal(Transform twin = null, int _index = 0, string _na = null)
    {
        string _nameAnimal = this.name;
        GameObject tobj = null;
        TrackEntry track = null;
        // For bee, bird and monkey the head is a second copy of the body prefab; the other animals
        // load a separate "_head" prefab.
        if (_nameAnimal == "bee"
           || _nameAnimal == "bird"
           || _nameAnimal == "monkey"
       )
        {
            //带头部
            tobj = ResManager.GetPrefab("takeboat_prefab", _nameAnimal);
            UguiMaker.InitGameObj(tobj, transform, _nameAnimal, Vector3.zero, Vector3.one);
            T_Body = tobj.AddComponent<TAnimalBody>();
            T_Body.Init();
            // The body starts hidden; only the animal matching _na is shown below.
            tobj.SetActive(false);
            Transform _par = twin.GetChild(_index);
            Transform _obj = UguiMaker.newGameObject("head", _par).transform;
            UguiMaker.InitGameObj(_obj.gameObject, _par, "head", Vector3.zero, Vector3.one);
            tobj = ResManager.GetPrefab("takeboat_prefab", _nameAnimal);
            UguiMaker.InitGameObj(tobj, _obj, _nameAnimal + "_head", Vector3.zero, Vector3.one);
            T_Head = tobj.AddComponent<TAnimalHead>();
            T_Head.Init();
        }
        else
        {
            //不带头部
            tobj = ResManager.GetPrefab("takeboat_prefab", _nameAnimal);
            UguiMaker.InitGameObj(tobj, transform, _nameAnimal, Vector3.zero, Vector3.one);
            T_Body = tobj.AddComponent<TAnimalBody>();
            T_Body.Init();
            tobj.SetActive(false);
            Transform _par = twin.GetChild(_index);
            Transform _obj = UguiMaker.newGameObject("head", _par).transform;
            UguiMaker.InitGameObj(_obj.gameObject, _par, "head", Vector3.zero, Vector3.one);
            tobj = ResManager.GetPrefab("takeboat_prefab", _nameAnimal + "_head");
            UguiMaker.InitGameObj(tobj, _obj, _nameAnimal + "_head", Vector3.zero, Vector3.one);
            T_Head = tobj.AddComponent<TAnimalHead>();
            T_Head.Init();
        }
        // Only the animal whose name equals _na enters now. Its head stays in place but is made
        // invisible by setting the SkeletonGraphic alpha to zero.
        if (_na == _nameAnimal)
        {
            T_Body.gameObject.SetActive(true);
            WalkEnter();
            SkeletonGraphic sg = T_Head.GetComponent<SkeletonGraphic>();
            sg.color = new Color32(255, 255, 255, 0);
        }
        
        RectTransform rtran = this.GetComponent<RectTransform>();
        // The position is zeroed before the switch, so animals without an offset case sit at the
        // origin.
        rtran.anchoredPosition3D= Vector3.zero;

        // Offsets are in canvas units: bird -5, hen -11, horse -33 and sheep -6 move the animal
        // down, and the others stay at zero.
        switch (_nameAnimal) 
        {
            case "bee":
                break;
            case "bird":
                rtran.anchoredPosition3D = new Vector3(0, -5, 0);
                break;
            case "monkey":
                break;
            case "cow":
                break;
            case "dog":
                break;
            case "duck":
                break;
            case "hen":
                rtran.anchoredPosition3D = new Vector3(0, -11, 0);
                break;
            case "horse":
                rtran.anchoredPosition3D = new Vector3(0, -33, 0);
                break;
            case "rabbit":
                break;
            case "sheep":
                rtran.anchoredPosition3D = new Vector3(0, -6, 0);
                break;
        }

    }

    //小船场景初始化用
    public void SInit(int _index = 0)
    {
        SInitAnimal(_index);
    }

    /// <summary>
    /// Builds no head, so T_Head keeps its current value until ShowHead.
    /// </summary>
    private void SInitAnimal(int _index = 0)
    {
        string _nameAnimal = this.name;
        GameObject tobj = null;
        TrackEntry track = null;
        //不带头部
        tobj = ResManager.GetPrefab("takeboat_prefab", _nameAnimal);
        UguiMaker.InitGameObj(tobj, transform, _nameAnimal, Vector3.zero, Vector3.one);
        T_Body = tobj.AddComponent<TAnimalBody>();
        T_Body.Init();
        // The body may be deactivated here, but the next line activates it for every animal, so it
        // always ends up visible and walking.
        if (_nameAnimal != "bee"
           && _nameAnimal != "bird"
           && _nameAnimal != "monkey")
        {
            tobj.SetActive(false);
        }
            T_Body.gameObject.SetActive(true);
            SWalkEnter(_index);
      
        RectTransform rtran = this.GetComponent<RectTransform>();
        rtran.anchoredPosition3D = Vector3.zero;

        switch (_nameAnimal)
        {
            case "bee":
                break;
            case "bird":
                rtran.anchoredPosition3D = new Vector3(0, -5, 0);
                break;
            case "monkey":
                break;
            case "cow":
                break;
            case "dog":
                break;
            case "duck":
                break;
            case "hen":
                rtran.anchoredPosition3D = new Vector3(0, -11, 0);
                break;
            case "horse":
                rtran.anchoredPosition3D = new Vector3(0, -33, 0);
                break;
            case "rabbit":
                break;
            case "sheep":
                rtran.anchoredPosition3D = new Vector3(0, -6, 0);
                break;
        }
    }

    /// <summary>
    /// The head forwarders need T_Head, which is set by InitAnimal or ShowHead.
    /// </summary>
    public  void Play_headIdle()
    {
       T_Head.Play_headIdle();
    }

    public void Play_headDefeated()
    {
       T_Head.Play_headDefeated();
    }

    public void Play_headSucceed()
    {
       T_Head.Play_headSuccess();
    }

    public  void Play_bodyIdle()
    {
       T_Body.Play_bodyIdle();
    }

    public void Play_bodyWalk()
    {
       T_Body.Play_bodyWalk();
    }

    public void Play_bodySucceed()
    {
       T_Body.Play_bodySucceed();
    }
    public void Play_bodyDefeated()
    {
        T_Body.Play_bodyDefeated();
    }

    //走进船的内部
    public void WalkEnter()
    {
        T_Body.WalkEnterCtrl();
    }
    //小船内部进入效果
    public void SWalkEnter(int _index = 0)
    {
        T_Body.Play_bodyWalk();
        T_Body.SWalkEnterCtrl(_index);
    }
    /// <summary>
    /// Leaves only when the body is showing, so bodies that InitAnimal left hidden do not move.
    /// </summary>
    public void SWalkLeave()
    {
        if (this.T_Body.gameObject.activeSelf)
        {
            T_Body.Play_bodyWalk();
            T_Body.SWalkoffCtrl();
        }
    }
    /// <summary>
    /// 显示头部
    /// </summary>
    public void ShowHead(Transform win)
    {
        string _nameAnimal = this.name;
        GameObject tobj = null;
        TrackEntry track = null;
        if (T_Head == null)
        {
            if (_nameAnimal == "bee"
            || _nameAnimal == "bird"
            || _nameAnimal == "monkey"
        )
            {
                //带头部
                Transform _par = win;
                Transform _obj = UguiMaker.newGameObject("head", _par).transform;
                UguiMaker.InitGameObj(_obj.gameObject, _par, "head", Vector3.zero, Vector3.one);
                tobj = ResManager.GetPrefab("takeboat_prefab", _nameAnimal);
                UguiMaker.InitGameObj(tobj, _obj, _nameAnimal + "_head", Vector3.zero, Vector3.one);
                T_Head = tobj.AddComponent<TAnimalHead>();
            }
            else
            {
                Transform _par = win;
                Transform _obj = UguiMaker.newGameObject("head", _par).transform;
                UguiMaker.InitGameObj(_obj.gameObject, _par, "head", Vector3.zero, Vector3.one);
                tobj = ResManager.GetPrefab("takeboat_prefab", _nameAnimal + "_head");
                UguiMaker.InitGameObj(tobj, _obj, _nameAnimal + "_head", Vector3.zero, Vector3.one);
                T_Head = tobj.AddComponent<TAnimalHead>();
            }
        }
        else
        {
            // T_Head's parent is the "head" holder created when the head was built.
            Transform _mainTran = T_Head.transform.parent;
            RectTransform _rtran = _mainTran.GetComponent<RectTransform>();
            _mainTran.SetParent(win, false);
            _rtran.anchoredPosition3D = Vector3.zero;
        }
        T_Head.SInit();
        T_Head.transform.parent.gameObject.SetActive(true);
    }
    #endregion
}
