/*
 * Moves egg transforms into six fixed slots of a basket and animates their arrival. Start caches
 * each slot's local position and angle from the children space/0 to space/5. Both push coroutines
 * look those caches up by the egg's numeric name, reparent the eggs under space and reorder
 * space's children by name. They then tween the eggs to their slots and enable their BoxColliders
 * only at the end. PushInEgg brings one egg up from below; PushInEgg1 moves a batch in one hopping
 * arc.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/////////////////////////////////////////////////
//  Class:  扔鸡蛋
/////////////////////////////////////////////////

public class CatchEggsGuanka1Lanzi : MonoBehaviour {

    /// <summary>
    /// Slot index to the local position of the matching space child; it is filled in Start, so a
    /// lookup made before Start finds no key.
    /// </summary>
    private Dictionary<int, Vector3> mdata_pos = new Dictionary<int, Vector3>();
    private Dictionary<int, Vector3> mdata_angle = new Dictionary<int, Vector3>();

    private void Start () {

        // Indices 0 to 5 inclusive, so an egg whose name parses outside this range throws on
        // dictionary lookup.
        for (int i=0; i<=5; ++i) {
            mdata_pos.Add(i, transform.Find("space/" + i).localPosition);
            mdata_angle.Add(i, Common.Parse180(transform.Find("space/" + i).localEulerAngles));
        }
    }

	public void PushInEgg(Transform egg) {
        StartCoroutine(TPushInEgg(egg));
    }

    IEnumerator TPushInEgg(Transform egg) {
        // The egg's name must be a plain integer slot index, or int.Parse throws.
        int index = int.Parse(egg.name);
        Vector3 pos0 = transform.localPosition + mdata_pos[index];
        Vector3 pos1 = new Vector3(pos0.x, -500, 0);
        Vector3 pos2 = new Vector3(pos0.x, pos0.y + 200, 0);

        egg.transform.localEulerAngles = mdata_angle[index];

        
        // About 20 steps of 0.01 s; sin(π/2·i) eases out, e.g. i=0.5 gives weight 0.71, so the egg
        // rises fast from y -500 and slows as it nears 200 above the slot.
        for (float i=0; i<1; i+=0.05f) {
            egg.transform.localPosition = Vector3.Lerp(pos1, pos2, Mathf.Sin(Mathf.PI/2 * i));
            yield return new WaitForSeconds(0.01f);
        }
        

        Transform space = transform.Find("space");
        egg.transform.SetParent(space);
        

        // Every child of space must have an integer name, including eggs placed earlier.
        List<int> temp = new List<int>();
        foreach (Transform t in space) {
            int e = int.Parse(t.name);
            temp.Add(e);
        }

        temp.Sort(delegate(int x, int y) {
            if (x < y) {
                return -1;
            } else {
                return 1;
            }
        });

        // Walking from the largest name down and moving each to first sibling leaves the smallest
        // first, e.g. names 3,0,5 sort to 0,3,5 and end in that order.
        for (int i=temp.Count-1; i>=0; --i) {
            space.Find("" + temp[i]).SetAsFirstSibling();
        }
        

        Vector3 pos3 = egg.localPosition;
        // sin(π/2·i+π/2) equals cos(π/2·i), so the weight starts at 1 (the drop position pos3) and
        // falls toward the slot, accelerating, and stops near 0.08, which the snap below
        // completes.
        for (float i=0; i<1; i+=0.05f) {
            egg.transform.localPosition = Vector3.Lerp(mdata_pos[index], pos3, Mathf.Sin(Mathf.PI/2 * i + Mathf.PI/2));
            yield return new WaitForSeconds(0.01f);
        }

        egg.transform.localPosition = mdata_pos[index];
        // The collider is turned on only once the egg sits exactly in its slot.
        egg.GetComponent<BoxCollider>().enabled = true;
    }


    //============================================
    public void PushInEgg1(List<Transform> eggs) {
        StartCoroutine(TPushInEgg1(eggs));
    }

    IEnumerator TPushInEgg1(List<Transform> eggs) {
        // All eggs are reparented before the reorder, so a single pass sorts the whole batch.
        Transform space = transform.Find("space");
        for (int i=0; i<eggs.Count; ++i) {
            eggs[i].transform.SetParent(space);
        }

        List<int> temp = new List<int>();
        foreach (Transform t in space) {
            int e = int.Parse(t.name);
            temp.Add(e);
        }

        temp.Sort(delegate(int x, int y) {
            if (x < y) {
                return -1;
            } else {
                return 1;
            }
        });

        for (int i=temp.Count-1; i>=0; --i) {
            space.Find("" + temp[i]).SetAsFirstSibling();
        }

        List<Vector3> poss0 = new List<Vector3>();
        List<Vector3> poss1 = new List<Vector3>();
        List<Vector3> angles0 = new List<Vector3>();
        List<Vector3> angles1 = new List<Vector3>();
        List<int> indexs = new List<int>();
        // Parallel lists indexed like eggs hold each egg's start and target pose.
        for (int i=0; i<eggs.Count; ++i) {
            int index = int.Parse(eggs[i].name);
            indexs.Add(index);
            poss0.Add(eggs[i].localPosition);
            poss1.Add(mdata_pos[index]);
            angles0.Add(Common.Parse180(eggs[i].localEulerAngles));
            angles1.Add(Common.Parse180(mdata_angle[index]));
        }

        // About 15 steps: a eases the horizontal travel while b=sin(π·i) adds a hop that peaks at
        // 150 units at i=0.5 and returns to 0; angles move linearly in i.
        for (float i=0; i<1; i+=0.07f) {
            float a = Mathf.Sin(Mathf.PI/2 * i);
            float b = Mathf.Sin(Mathf.PI * i);
            for (int j=0; j<eggs.Count; ++j) {
                eggs[j].localPosition = Vector3.Lerp(poss0[j], poss1[j], a) + new Vector3(0, b*150, 0);
                eggs[j].localEulerAngles = Vector3.Lerp(angles0[j], angles1[j], i);
            }
            yield return new WaitForSeconds(0.01f);
        }

        // The loop stops before i reaches 1, so every egg is snapped to its exact slot pose before
        // its collider is enabled.
        for (int i=0; i<eggs.Count; ++i) {
            eggs[i].localPosition = poss1[i];
            eggs[i].localEulerAngles = angles1[i];
            eggs[i].GetComponent<BoxCollider>().enabled = true;
        }
    }


}
