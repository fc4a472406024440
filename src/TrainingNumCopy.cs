/*
 * Fills the children left and right with copies of two sprites to make a same-or-different count
 * question. An object whose name contains yes gets equal counts; any other gets counts that differ
 * by exactly one.
 */
using UnityEngine;

public class TrainingNumCopy : MonoBehaviour
{
    public int max_num = 9;
    public int min_num = 4;
    public string sprite_name0 = string.Empty;
    public string sprite_name1 = string.Empty;

    void Start ()
    {
        int left_num = 0, right_num = 0;
        if (gameObject.name.Contains("yes"))
        {
            // With the defaults 9 and 4, modulo 6 plus 4 gives 4..9.
            left_num = Random.Range(0, 1000) % (max_num - min_num + 1) + min_num;
            right_num = left_num;
        }
        else
        {
            left_num = Common.GetRandNumber(min_num, max_num);
            // Stepping away from an edge keeps right within min..max; for example, a left count of
            // 9 gives a right count of 8.
            if (left_num == max_num)
            {
                right_num = left_num - 1;
            }
            else if (left_num == min_num)
            {
                right_num = min_num + 1;
            }
            else
            {
                right_num = left_num + (Random.Range(0, 1000) % 2 == 0 ? -1 : 1);
            }
        }
        Transform left = transform.Find("left");
        Transform right = transform.Find("right");
        for (int i = 0; i < left_num; i++)
        {
            UguiMaker.InitGameObj(UguiMaker.newImage(i.ToString(), left, "training_sprite",
                sprite_name0, false, LoadResourcesEnum.Ab).gameObject, left, i.ToString(),
                Vector3.zero, Vector3.one);
        }
        for (int i = 0; i < right_num; i++)
        {
            UguiMaker.InitGameObj(UguiMaker.newImage(i.ToString(), right, "training_sprite",
                sprite_name1, false, LoadResourcesEnum.Ab).gameObject, right, i.ToString(),
                Vector3.zero, Vector3.one);
        }
	}
}
