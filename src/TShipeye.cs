/*
 * Drives a Spine eye animation: "Idle" repeats a few times, then "Idle_random1" plays once, and
 * then the idle cycle starts again, with each step chained from the previous entry's Complete
 * event.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class TShipeye : MonoBehaviour {

	SkeletonGraphic skg_eye {
		get;
		set;
	}
	int PlayCount;

	void Start () {
		if (skg_eye == null) {
			skg_eye = GetComponent<SkeletonGraphic> ();
			TrackEntry eye = skg_eye.AnimationState.SetAnimation (0, "Idle", false);
			eye.Complete += new Spine.AnimationState.CompleteDelegate ((state, trackIndex, loopCount) => {
				Play_Idle (state, trackIndex, loopCount);
			});
		}
	}
	private void Play_Idle(Spine.AnimationState state, int trackIndex, int loopCount){
		skg_eye.AnimationState.ClearTracks();
		skg_eye.Skeleton.SetToSetupPose ();
		TrackEntry eye = skg_eye.AnimationState.AddAnimation(0,"Idle",false,0);	
		PlayCount++;
		// The upper bound of Range is exclusive, so this draws 101..1000 and the threshold is
		// 3..7, drawn anew on every completion.
		int rdcount = Random.Range(101,1001)%5+3;
		if (PlayCount > rdcount) {
			PlayCount = 0;
			Play_Random ();
		} else {
			eye.Complete+=new Spine.AnimationState.CompleteDelegate(Play_Idle);
		}
	}

	private void Play_Random(){
		// Clearing the tracks also drops the Idle entry that Play_Idle has just queued.
		skg_eye.AnimationState.ClearTracks ();
		skg_eye.Skeleton.SetToSetupPose ();
		TrackEntry random1 = skg_eye.AnimationState.AddAnimation (0, "Idle_random1", false, 0);
		random1.Complete += new Spine.AnimationState.CompleteDelegate (Play_Idle);
	}
}
