/*
 * Holds a string that TrainingManySelectCtl compares to grade selected answers.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainingInfo : MonoBehaviour
{
    public string mStr = string.Empty;
}
