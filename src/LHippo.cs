/*
 * Runs a Spine-animated hippo on layer 10 that has a 250 by 100 collider centred 335 up and reacts
 * to being fed. Start begins a one-shot idle chain in which a completed Idle may trigger a random
 * clip with a sound, and TInit builds an eat object 0.1 s later. Play_OpenMouth leads into
 * Play_Success, which reports CallBackFinish to LMthrCtrl, and Play_OpenMouthDef leads into
 * Play_Defeated. Both outcomes return to idle.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class LHippo : MonoBehaviour
{
	private SkeletonGraphic skg { get; set; }
	private BoxCollider bc { get; set; }
	private int ranNumber = 0;

	private void Start()
    {
        if(skg==null)
		{
			skg = this.GetComponent<SkeletonGraphic>();
            Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0, "Idle" , false);
            trackEntry.Complete += Play_Idle;
		}
        if(bc == null)
        {
			bc = this.gameObject.AddComponent<BoxCollider>();
			bc.center = new Vector3 (0, 335, 0);
            bc.size = new Vector3(250f, 100f, 0);
        }
		// Layer 10 sets the hippo apart from the animals and food, which use layer 11.
		this.gameObject.layer = 10;
		StartCoroutine (TInit ());
	}

	IEnumerator TInit()
	{
		yield return new WaitForSeconds (0.1f);
		// Builds the eat object through UguiMaker with this transform and the point (0, 316, 0),
		// just below the collider centre at 335.
		GameObject eat = UguiMaker.newGameObject ("eat", this.transform);
		UguiMaker.InitGameObj (eat, this.transform, "eat", new Vector3 (0, 316, 0), Vector3.one);
	}

	/// <summary>
	/// ranNumber counts completed Idle clips against a threshold drawn fresh each time as
	/// Range(101, 1001) % 3 + 3, so 3, 4 or 5. When the count reaches the threshold it resets, and
	/// Play_Random clears the idle entry just queued and takes over the chain.
	/// </summary>
	public void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		this.skg.AnimationState.ClearTracks();
		Spine.TrackEntry trackEntry_idle = this.skg.AnimationState.SetAnimation(0,"Idle", false);
		trackEntry_idle.Complete += Play_Idle;
		ranNumber++;
		if (ranNumber >= UnityEngine.Random.Range(101,1001)%3+3)
		{
			ranNumber = 0;
			Play_Random ();
		}
	}

    public void Play_Idle()
    {
		this.skg.AnimationState.ClearTracks();
		Spine.TrackEntry trackEntry_idle = this.skg.AnimationState.SetAnimation(0,  "Idle" , false);
		trackEntry_idle.Complete += Play_Idle;
	}

    /// <summary>
    /// The sound is skipped when closeAudio is set, but the clip still plays. _num picks
    /// Idle_random1 or Idle_random2.
    /// </summary>
    public void Play_Random()
    {
		if (!LearnMiddleCtrl.gInstanse.closeAudio)
		{
			LearnMiddleCtrl.gInstanse.mSound.PlayOnlyDefaultAb ("hung"+ (UnityEngine.Random.Range (101, 1001) % 3 + 1), 1f, false);
		}
        this.skg.AnimationState.ClearTracks();
		string name = "Idle_random";
		int _num = UnityEngine.Random.Range(101,1001)%2+1;
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0, name+_num.ToString() , false);
		trackEntry.Complete += Play_Idle;
	}

    /// <summary>
    /// The mouth clip's completion decides the outcome: this method chains to Play_Success, and the
    /// Def variant chains to the three-argument Play_Defeated.
    /// </summary>
    public void Play_OpenMouth()
    {
		LearnMiddleCtrl.gInstanse.mSound.PlayOnlyDefaultAb ("eat", 1f, false);
		this.skg.AnimationState.ClearTracks();
		string name = "Open_mouth";
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0, name , false);
		trackEntry.Complete += Play_Success;
	}

	public void Play_OpenMouthDef()
	{
		LearnMiddleCtrl.gInstanse.mSound.PlayOnlyDefaultAb ("eat", 1f, false);
		this.skg.AnimationState.ClearTracks();
		string name = "Open_mouth";
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0, name , false);
		trackEntry.Complete += Play_Defeated;
	}

	public void Play_Defeated()
    {
		LearnMiddleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-6-1-" + (UnityEngine.Random.Range(101, 1001) % 2 + 9).ToString()+ApkInfo.GetTipsLastName(), 1f, true);
        
		LearnMiddleCtrl.gInstanse.mSound.PlayOnlyDefaultAb ("fail" + (UnityEngine.Random.Range(101,1001)%2+1), 1f, false);
		this.skg.AnimationState.ClearTracks();
		string name = "Defeated";
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0, name , false);
		trackEntry.Complete += Play_Idle;
	}

    /// <summary>
    /// Complete-handler form of Play_Defeated with the same steps: tip sound number 9 or 10, fail1
    /// or fail2, then Defeated and back to idle.
    /// </summary>
    public void Play_Defeated(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		LearnMiddleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-6-1-" + (UnityEngine.Random.Range(101, 1001) % 2 + 9).ToString()+ApkInfo.GetTipsLastName(), 1f, true);
		LearnMiddleCtrl.gInstanse.mSound.PlayOnlyDefaultAb ("fail" + (UnityEngine.Random.Range(101,1001)%2+1), 1f, false);
		this.skg.AnimationState.ClearTracks();
		string name = "Defeated";
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0, name , false);
		trackEntry.Complete += Play_Idle;
	}

    /// <summary>
    /// The tip number is 11 or 12 and the sound is suc1 or suc2. CallBackFinish is called as soon
    /// as Succeed starts, not when it ends.
    /// </summary>
    public void Play_Success(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		LearnMiddleCtrl.gInstanse.mSound.PlayTipDefaultAb("game-tips2-6-1-" + (UnityEngine.Random.Range(101, 1001) % 2 + 11).ToString()+ApkInfo.GetTipsLastName(), 1f, true);
		LearnMiddleCtrl.gInstanse.mSound.PlayOnlyDefaultAb ("suc" + (UnityEngine.Random.Range(101,1001)%2+1), 1f, false);
		this.skg.AnimationState.ClearTracks();
		string name = "Succeed";
		Spine.TrackEntry trackEntry = this.skg.AnimationState.SetAnimation(0, name , false);
		trackEntry.Complete += Play_Idle;

		LearnMiddleCtrl.gInstanse.LMthrCtrl.CallBackFinish ();
	}
}
