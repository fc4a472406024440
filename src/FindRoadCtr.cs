/*
 * Empty component: Start and Update have no code.
 */
using UnityEngine;

public class FindRoadCtr : MonoBehaviour
{


    void Start()
    {

    }

    void Update()
    {

    }
}
