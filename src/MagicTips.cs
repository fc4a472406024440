using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Security.Cryptography;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class MagicTips : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
