/*
 * Plays a click sound and raises CourseClkEvent with this item's index, which
 * CourseSystemSelectCtl subscribes to in Open.
 */
using UnityEngine;
using System;

public class CourseSystemSelectItem : MonoBehaviour
{
    public Action<int> CourseClkEvent;
    public int index;

    public void ClkCourse()
    {
        SoundManager.instance.PlayShort("inputnumclick", 1f);
        if (CourseClkEvent != null)
        {
            CourseClkEvent(index);
        }
    }
}
