/*
 * Places and scales helper objects that belong to each animal, with offsets chosen by the
 * GameObject's name; unlisted names keep their position. Init lifts a shadow slightly and scales
 * it to 1. InitMusic and SInitMusic raise a music emitter and scale it to 0.3, after which
 * MusicFly spawns three note prefabs with ADMusic. InitFont and FontFly lift a text object, float
 * it upward, then deactivate it.
 */
using UnityEngine;
using System.Collections;

public class ADShadow : MonoBehaviour {

    Spine.Bone bone_head{ get; set; }
    SkeletonGraphic skg{ get; set; }
    RectTransform rt{ get; set; }
    Vector3 bhead = Vector3.zero;

    public void Init() { 
        Vector3 _p = transform.localPosition;
        switch (name) {
            case "Tortoise":
                _p.y += 10;
                break;
            case "Sheep":
                _p.y += 30;
                break;
            case "Fox":
                _p.y += 10;
                break;
            case "Cat":
                _p.y += 10;
                break;
            case "Monkey":
                break;
            case "Rabbit":
                break;
            case "Duck":
                _p.y += 20;
                break;
            case "Dog":
                _p.y += 20;
                break;
            default:
                break;
        }
        transform.localPosition = _p;
        CtrlScale();
    }
    public void InitMusic() {
        Vector3 _p = transform.localPosition;
        switch (name) {
            case "Tortoise":
                _p.y += 180;
                break;
            case "Sheep":
                // The sheep keeps its y here, while SInitMusic lifts it by 260.
                _p.y = _p.y;
                break;
            case "Fox":
                _p.y += 260;
                break;
            case "Cat":
                _p.y += 200;
                break;
            case "Monkey":
                _p.y += 220;
                break;
            case "Rabbit":
                _p.y += 300;
                break;
            case "Duck":
                _p.y += 160;
                break;
            case "Dog":
                _p.y += 180;
                break;
            default:
                break;
        }
        transform.localPosition = _p;
        CtrlScale(0.3f);
    }
    public void SInitMusic() {
        Vector3 _p = transform.localPosition;
        switch (name) {
            case "Tortoise":
                _p.y += 180;
                break;
            case "Sheep":
                _p.y += 260;
                break;
            case "Fox":
                _p.y += 200;
                break;
            case "Cat":
                _p.y += 150;
                break;
            case "Monkey":
                _p.y += 150;
                break;
            case "Rabbit":
                _p.y += 250;
                break;
            case "Duck":
                _p.y += 150;
                break;
            case "Dog":
                _p.y += 170;
                break;
            default:
                break;
        }
        transform.localPosition = _p;
        CtrlMusicScale(0.3f);
    }

    private void CtrlScale(float _sc = 1) { 
        StartCoroutine(Scale(_sc));
    }
    /// <summary>
    /// Eases the scale from zero to _sc in thirteen quarter-sine steps after 0.1 seconds, then
    /// snaps; only a scale of exactly 0.3, as InitMusic passes, goes on to spawn notes.
    /// </summary>
    private IEnumerator Scale(float _sc = 1) { 
        yield return new WaitForSeconds(0.1f);

        float p = 0;

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1f; i += 0.08f) { 
            p = Mathf.Sin(Mathf.PI / 2 * i);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * _sc, p);
            yield return wf;
        }
        transform.localScale = Vector3.one * _sc;
        if (_sc == 0.3f)
            CtrlMusic();
    }
    private void CtrlMusicScale(float _sc = 1) {
        StartCoroutine(ScaleMusic(_sc));
    }
    /// <summary>
    /// Same curve as Scale, but it waits a full second first and always spawns notes afterwards.
    /// </summary>
    private IEnumerator ScaleMusic(float _sc = 1) {
        yield return new WaitForSeconds(1);

        float p = 0;

        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i <= 1f; i += 0.08f) {
            p = Mathf.Sin(Mathf.PI / 2 * i);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * _sc, p);
            yield return wf;
        }
        transform.localScale = Vector3.one * _sc;
        CtrlMusic();
    }

    public void InitFont() {
        Vector3 _p = transform.localPosition;
        switch (name) {
            case "Tortoise":
                _p.y += 200;
                break;
            case "Sheep":
                _p.y = _p.y;
                break;
            case "Fox":
                _p.y += 280;
                break;
            case "Cat":
                _p.y += 228;
                break;
            case "Monkey":
                _p.y += 242;
                break;
            case "Rabbit":
                _p.y += 320;
                break;
            case "Duck":
                _p.y += 180;
                break;
            case "Dog":
                _p.y += 200;
                break;
            default:
                break;
        }
        transform.localPosition = _p;
    }
    /// <summary>
    /// Scale grows the object to 1 while TPhysics waits one second, then takes over the scale
    /// itself from 0.5 to 1.
    /// </summary>
    public void FontFly() {
        CtrlScale();
        StartCoroutine(TPhysics());
    }
    private IEnumerator TPhysics() {
        yield return new WaitForSeconds(1f);
        Vector3 sub_angle = new Vector3(0, 0, Random.Range(-4, 4));
        Vector3 pos0 = transform.localPosition;
        // Rises 320 to 449 units with up to 50 sideways over 100 steps; deactivating at the end
        // also stops this component's coroutines.
        Vector3 pos1 = pos0 + new Vector3(Random.Range(-50, 50), Random.Range(320, 450), 0);
        WaitForSeconds wf = new WaitForSeconds(0.01f);
        for (float i = 0; i < 1f; i += 0.01f) {
            transform.localPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI / 2 * i));
            transform.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 1), Vector3.one, i);
            yield return wf;
        }
        gameObject.SetActive(false);
    }

    public void CtrlMusic() {
        StartCoroutine(MusicFly());
    }

    /// <summary>
    /// Gets music1 to music3 from animaldance_prefab, sets each up under this transform with
    /// UguiMaker and adds an ADMusic whose Init starts its loop, 0.1 seconds apart.
    /// </summary>
    IEnumerator MusicFly() {
        yield return new WaitForSeconds(0.1f);
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        for (int i = 1; i <= 3; ++i) {
            GameObject _msc = ResManager.GetPrefab("animaldance_prefab", "music" + i.ToString());
            UguiMaker.InitGameObj(_msc, transform, "music" + i.ToString(), Vector3.zero, Vector3.one);
            ADMusic adm = _msc.AddComponent<ADMusic>();
            adm.Init();
            yield return new WaitForSeconds(0.1f);
        }
    }
}
