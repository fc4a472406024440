using Spine.Unity;
using UnityEngine;
using DG.Tweening;
public class clockSpine : MonoBehaviour
{
    public SkeletonGraphic mSpine { get; set; }
    public RectTransform mrtran { get; set; }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The spine child is looked up on the first call, so this works without setup. Animations run
    /// on track 2.
    /// </summary>
    public void PlaySpine(string name,bool isloop)
    {
        if (null==mSpine)
        {
            mrtran = GetComponent<RectTransform>();
            mSpine = transform.Find("spine").GetComponent <SkeletonGraphic>();
        }
        this.mSpine.AnimationState.SetAnimation(2, name, isloop);
    }

 }
