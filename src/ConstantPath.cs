/*
 * Holds the prefix placed before a file path to form a database connection string.
 */
using UnityEngine;

public class ConstantPath
{
    public static readonly string dbContectPathHead = "URI=file:";
}
