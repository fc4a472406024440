/*
 * Declares three pond animals, valued 0 to 2 in order.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 池塘场景的动物名(也是预制体名)
/// </summary>
public enum AnimalNamesEnum_pond
{
    Duckling,
    Frog,
    Goose,
}
