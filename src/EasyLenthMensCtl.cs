/*
 * Starts and swaps the three levels of a game, each a component on its own child object, and
 * exposes the single instance through Get. On start it opens level 1, resets the title bar, then
 * starts background music. StartGuanka creates the requested level first and destroys the other
 * two 0.2 seconds later.
 */
using System.Collections;
using UnityEngine;
public class EasyLenthMensCtl : MonoBehaviour {
    private static EasyLenthMensCtl instance = null;
    [HideInInspector] public SoundManager mSound;
    [HideInInspector] public EasyLenthMensGuanka1 mGuanka1;
    [HideInInspector] public EasyLenthMensGuanka2 mGuanka2;
    [HideInInspector] public EasyLenthMensGuanka3 mGuanka3;
    /// <summary>
    /// Current level, 1 to 3; set before the level object is created.
    /// </summary>
    public int guanka = 1;
    public static EasyLenthMensCtl Get() {
        return instance;
    }
    void Awake() {
        instance = this;
        mSound = gameObject.AddComponent<SoundManager>();
        // The sound bundle name is lowercased before being handed to SoundManager.
        mSound.SetAbName("EasyLenthMens_sound".ToLower());
    }
    void Start() { StartCoroutine(TStart()); }
    IEnumerator TStart() {
        StartGuanka(1);
        yield return new WaitForSeconds(0.2f);
        TopTitleCtl.instance.Reset();
        yield return new WaitForSeconds(1f);
        mSound.PlayBg("bgmusic_loop2", "bgmusic_loop2", 0.2f);
    }
    public void Reset() {
        TopTitleCtl.instance.Reset();
        StartGuanka(1);
    }
    public void StartGuanka(int _guanka) {
        StartCoroutine(TKillGuanka(_guanka));
    }
    /// <summary>
    /// Old and new levels coexist for 0.2 seconds; a value other than 1 to 3 creates nothing and
    /// destroys nothing.
    /// </summary>
    IEnumerator TKillGuanka(int _guanka) {
        guanka = _guanka;
        switch (guanka) {
            case 1: mGuanka1 = UguiMaker.newGameObject("guanka1", transform).AddComponent<EasyLenthMensGuanka1>(); break;
            case 2: mGuanka2 = UguiMaker.newGameObject("guanka2", transform).AddComponent<EasyLenthMensGuanka2>(); break;
            case 3: mGuanka3 = UguiMaker.newGameObject("guanka3", transform).AddComponent<EasyLenthMensGuanka3>(); break;
        }
        yield return new WaitForSeconds(0.2f);
        switch (guanka) {
            case 1:
                if (null != mGuanka2) { Destroy(mGuanka2.gameObject); }
                if (null != mGuanka3) { Destroy(mGuanka3.gameObject); }
                break;
            case 2:
                if (null != mGuanka1) { Destroy(mGuanka1.gameObject); }
                if (null != mGuanka3) { Destroy(mGuanka3.gameObject); }
                break;
            case 3:
                if (null != mGuanka1) { Destroy(mGuanka1.gameObject); }
                if (null != mGuanka2) { Destroy(mGuanka2.gameObject); }
                break;
        }
    }
}
