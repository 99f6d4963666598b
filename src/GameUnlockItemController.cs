using UnityEngine;
using System.Collections;

// This class plays a reward video to unlock an item and shows an unlock effect on success.
public class GameUnlockItemController : MonoBehaviour {

	// public attributes

	public GameObject unlockEffectObjectPrefab;

	// initialize and update methods

	void Start() {
	
	}
	
	void Update() {
	
	}
	
	// public methods

	public IEnumerator ShowRewardAdsUnlockItem(System.Action<bool> pAction = null) {
		// Waits until the reward video coroutine finishes; its callback gets whether the video
		// counted as watched, and pAction, if given, is told that result whether it was true or
		// false.
		yield return StartCoroutine(TallenorAdRewardController.SharedController.PlayRewardVideo(delegate(bool pResult) {
			if (pResult) {
				// Runs as a separate coroutine, so pAction below is not delayed by the two-second
				// effect.
				StartCoroutine(ShowUnlockEffect());
			}

			if (pAction != null) {
				pAction(pResult);
			}
		}));
	}

	// private methods

	// 显示解锁特效
	private IEnumerator ShowUnlockEffect() {
		if (unlockEffectObjectPrefab == null) {
			Debug.LogWarning("GameUnlockStyleItemController->DressShowUnlockEffect: dress unlock effect prefab is null, will not show any effect.");
			yield break;
		}

		// Stops and destroys the first particle system found on this object or its children, so a
		// repeated unlock replaces the earlier effect instead of stacking on it.
		ParticleSystem oldEffects = gameObject.GetComponentInChildren<ParticleSystem>();
		if (oldEffects != null) {
			oldEffects.Stop();
			if (oldEffects.audio != null) {
				oldEffects.audio.Stop();
			}
			Destroy(oldEffects.gameObject);
		}
		GameObject effectObj = Instantiate(unlockEffectObjectPrefab) as GameObject;
		if (effectObj != null) {
			// Parents the effect here and resets its local transform so it sits at this object's
			// origin.
			effectObj.transform.parent = transform;
			effectObj.transform.localPosition = Vector3.zero;
			effectObj.transform.localRotation = Quaternion.identity;
			effectObj.transform.localScale = Vector3.one;			
		}
			
		ParticleSystem unlockEffect = effectObj != null ? effectObj.GetComponentInChildren<ParticleSystem>() : null;
		if (unlockEffect == null) {
			Debug.LogWarning("GameUnlockStyleItemController->DressShowUnlockEffect: unlock effect object not be set, will not show any effect.");
			yield break;
		}

		// Sound follows the music setting; the particles play either way.
		if (GameMainController.SharedController.MusicIsOn && unlockEffect.audio != null) {
			unlockEffect.audio.Play();
		}
		unlockEffect.Play();
		yield return new WaitForSeconds(2.0f);

		// After two seconds the whole effect instance is destroyed.
		unlockEffect.Stop();
		if (unlockEffect.audio != null) {
			unlockEffect.audio.Stop();
		}
		Destroy(effectObj);
	}
}
