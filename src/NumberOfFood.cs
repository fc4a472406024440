using UnityEngine;

/// <summary>
/// Stores a position for the goods; nothing here uses it.
/// </summary>
public class NumberOfFood : MonoBehaviour
{
	public NumberOfFood ()
	{
	}


	public Vector3 packPos { get; set; }

	// Use this for initialization
	void Start ()
	{
	
	}

	public void setPackPos (Vector3 pos)
	{
		packPos = pos;
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
