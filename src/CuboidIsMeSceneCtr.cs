/*
 * Added to each level-three scene prefab so the controller can find a shape to point the guide
 * hand at.
 */
using UnityEngine;

public class CuboidIsMeSceneCtr : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    /// <summary>
    /// Returns the first direct child whose CuboidIsMeShape has mID 2, or null if none has.
    /// </summary>
    public CuboidIsMeShape getDEmoShape()
    {
        CuboidIsMeShape shape = null;
        var count = transform.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            var sp = transform.transform.GetChild(i).gameObject.GetComponent<CuboidIsMeShape>();

            if (null != sp && sp.mID == 2)
            {
                shape = sp;
                break;
            }
        }
        return shape;
    }
}
