/*
 * Lists the five farm animals used in the farm scene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 农场场景的动物名(也是预制体名)
/// </summary>
public enum AnimalNamesEnum_farmer
{
    Chook,
    Cow,
    Horse,
    Pig,
    Sheep,
}
