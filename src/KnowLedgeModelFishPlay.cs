/*
 * Enabling stops any AudioSource and clears rotation. PlayIdle starts the looping "Idle" animation
 * and flips the fish_fei fish 180° about Y. For "fish_penhuo" it adds a fire effect once and plays
 * it whenever an animation starts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class KnowLedgeModelFishPlay : MonoBehaviour
{
	SkeletonGraphic skg { get; set; }

	void OnEnable()
	{
		AudioSource audioSource = GetComponent<AudioSource>();
		if (audioSource != null)
		{
			audioSource.playOnAwake = false;
			audioSource.Stop();
		}
		transform.localRotation = Quaternion.identity;
	}

	public void PlayIdle()
	{
		if (skg == null)
		{
			skg = gameObject.GetComponent<SkeletonGraphic>();
			// Idle is set only when the graphic is first fetched, so later calls don't restart it.
			skg.AnimationState.SetAnimation(0, "Idle", true);
		}
		if (gameObject.name == FishNamesEnum.fish_fei.ToString())
		{
			transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		}
		if (name == "fish_penhuo")
		{
			if (transform.childCount == 0)
			{
				GameObject fire = ResManager.GetPrefab("happyfish_prefab", "effect_fire", transform);
				UguiMaker.InitGameObj(fire, transform, "ph", new Vector3(-700, 0, 0), Vector3.one);
			}
			skg.AnimationState.Start += delegate (Spine.AnimationState _s, int _index)
			{
				// The fire effect is taken as child 0, so it must remain the first child.
				ParticleSystem ps = transform.GetChild(0).GetComponent<ParticleSystem>();
				if (!ps.isPlaying)
				{
					ps.Play();
				}
			};
		}
	}
}
