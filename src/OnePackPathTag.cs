using UnityEngine;

/// <summary>
/// Marker component with no behaviour; only its presence on an object can matter.
/// </summary>
public class OnePackPathTag : MonoBehaviour
{
    public OnePackPathTag()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
