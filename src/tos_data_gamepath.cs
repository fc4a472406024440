/*
 * Game path record: a user id plus, for each of XiaoBan, ZhongBan and DaBan, a path-full and a
 * play-index int.
 */
using UnityEngine;

/// <summary>
///tos_data_gamepath
/// </summary>
public class tos_data_gamepath
{
    public System.Int32 userId; 
    public System.Int32 mPathFullXiaoBan; 
    public System.Int32 mPathFullZhongBan; 
    public System.Int32 mPathFullDaBan; 
    public System.Int32 mPlayIndexXiaoBan; 
    public System.Int32 mPlayIndexZhongBan; 
    public System.Int32 mPlayIndexDaBan; 
}
