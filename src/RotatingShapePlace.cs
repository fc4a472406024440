/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotatingShapePlace : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
