/*
 * Builds one house from layered textures picked by level and row, then runs the sequence in which
 * a character walks in and the lights come on. setData creates the layers and hides the lit
 * version. show slides the house into place. roleIntoHouse reparents the character and passes
 * openLight to the character as a callback. That callback closes the door, shows the light, marks
 * the house done and asks the controller for the next character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PullingRadishHouse : MonoBehaviour
{

    public static PullingRadishHouse gSelect { get; set; }
    public int mhang { get; set; }
    /// <summary>
    /// Becomes true only inside TOpenLight, after the door has closed and the light sound has
    /// played.
    /// </summary>
    public bool mIsok { get; set; }


    void Start()
    {

    }

    void Update()
    {

    }

    RawImage door { get; set; }
    RawImage lightHouse { get; set; }
    RawImage bgtop { get; set; }

    int mGuanka { get; set; }

    public void setData(int guanka,int _hang)
    {
        mIsok = false;
        mhang = _hang;
        // Texture names count rows from 1, e.g. guanka 2 with _hang 0 loads "house_2_1_bg".
        int h = mhang + 1;
        mGuanka = guanka;
        RawImage bg = UguiMaker.newRawImage("bg", transform, "pullingradish_texture", "house_" + guanka + "_" + h + "_bg", true);
        door = UguiMaker.newRawImage("door", transform, "pullingradish_texture", "door_" + guanka + "_" + h + "_close", true);
        bgtop = UguiMaker.newRawImage("bgtop", transform, "pullingradish_texture", "house_" + guanka + "_" + h + "_top", true);
        lightHouse = UguiMaker.newRawImage("lightHouse", transform, "pullingradish_texture", "house_" + guanka + "_" + h + "_ok", true);

        // Stays hidden until TOpenLight turns it on.
        lightHouse.enabled = false;
    }

   

    void openLight() {
        StartCoroutine(TOpenLight());
    }

    IEnumerator TOpenLight() {

        closeDoor();
        yield return new WaitForSeconds(1);
        PullingRadishCtr.mTransform.playOpenLightSound();

        mIsok = true;
        // Moved to the front so the lit image covers the door and top layers.
        lightHouse.transform.SetAsLastSibling();
        lightHouse.enabled = true;
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.5f);
        // Runs about one second after the light appears, which hands control to the next
        // character.
        PullingRadishCtr.mTransform.setNextRole();
    }


    public void openDoor() {
        PullingRadishCtr.mTransform.playDoorSound();
        door.texture = ResManager.GetTexture("pullingradish_texture", "door_" + mGuanka+"_" + (mhang + 1) + "_open", LoadResourcesEnum.Ab);
    }

    public void closeDoor() {
        PullingRadishCtr.mTransform.playDoorSound();
        door.texture = ResManager.GetTexture("pullingradish_texture", "door_" + mGuanka + "_" + (mhang + 1) + "_close", LoadResourcesEnum.Ab);
    }


    public void roleIntoHouse(PullingRadishSpine spine) {
        spine.transform.parent = transform;
       

        // Puts the top layer above the newly parented character so the character appears to walk
        // behind the front of the house.
        bgtop.transform.SetAsLastSibling();

        var startRolePos = spine.transform.localPosition;
        var endRolePos = new Vector3(0, -61, 0);

        // Walks the character from its current local position to (0, -61); openLight runs as the
        // callback.
        spine.IntoHouse(new List<Vector3>() { startRolePos,endRolePos}, openLight);

    }

    public void show(Vector3 pos) {
        StartCoroutine(TMoveToEnd(pos));
    }
    IEnumerator TMoveToEnd(Vector3 pos)
    {
        // Starts 300 units to the right and slides left over about ten steps.
        Vector3 startRoadPos = pos + new Vector3(300, 0,0);
        Vector3 endRoadPos = pos;
        for (float i = 0; i < 1; i += 0.1f)
        {
            transform.localPosition = Vector3.Lerp(startRoadPos, endRoadPos, i);
            yield return new WaitForSeconds(0.01f);
        }

        transform.localPosition = endRoadPos;
    }
}
