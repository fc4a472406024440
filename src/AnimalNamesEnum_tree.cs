/*
 * Declares three woodland birds, valued 0 to 2 in order.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 树林场景的动物名(也是预制体名)
/// </summary>
public enum AnimalNamesEnum_tree
{
    Owl,
    Pigeon,
    Swallow,
}
