/*
 * Pairs one UI image with the time value at which it is due.
 */
using UnityEngine;
using UnityEngine.UI;

class StarData
{
    public Image img;
    public float timeEnd;       //星星释放的时间节点
}
