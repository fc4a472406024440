using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SceneGamesCtl : BaseScene
{
    private void Awake()
    {
      
    }
   
    public SceneGamesCtl() { }
    // Use this for initialization
    void Start()
    {
        // Runs in Start, so every scene object's Awake has already run.
        CallLoadFinishEvent();
    }

    // Update is called once per frame
    void Update()
    {
    }

}
