/*
 * On each press of A, shows one of four score pop-ups chosen at random. It plays that pop-up's
 * clip and every child particle system, then hides all four pop-ups one second later.
 */
using UnityEngine;
using System.Collections;

public class ClickButton : MonoBehaviour
{
		
		private int mOnceScore;
		public GameObject mScorePerfect;
		public GameObject mScoreGood;
		public GameObject mScoreCool;
		public GameObject mScoreMiss;
		
		void Start ()
		{
		
		}
		
		void Update ()
		{
				// GetKeyDown is true only on the frame the key goes down, so one press starts one
				// pop-up however long the key is held.
				if (Input.GetKeyDown(KeyCode.A)) {
						StartCoroutine (showClickEffects ());
				} 
		
		}
		
		IEnumerator showClickEffects ()
		{
				// The integer Range excludes its upper bound, so the value is 0 to 3: 3 is
				// Perfect, 2 Cool, 1 Good, 0 Miss, each with a one-in-four chance.
				mOnceScore = Random.Range (0, 4);
				if (mOnceScore == 3) {
						mScorePerfect.SetActive (true);
						mScorePerfect.animation.Play ("Dance_UI_Cool_Effect");
				} else if (mOnceScore == 2) {
						mScoreCool.SetActive (true);
						mScoreCool.animation.Play ("Dance_UI_Cool_Effect");
				} else if (mOnceScore == 1) {
						mScoreGood.SetActive (true);
						mScoreGood.animation.Play ("Dance_UI_Cool_Effect");
				} else {
						mScoreMiss.SetActive (true);
						mScoreMiss.animation.Play ("Dance_UI_Cool_Effect");
				}
				// Looked up on each press, so particle systems added as children later are played
				// too.
				ParticleSystem[] tParticles = GetComponentsInChildren<ParticleSystem> ();
				foreach (ParticleSystem tParticle in tParticles) {
						tParticle.Play ();
				}
		  yield return new WaitForSeconds(1f);
			    mScorePerfect.SetActive(false);
			    mScoreCool.SetActive(false);
			    mScoreGood.SetActive(false);
			    mScoreMiss.SetActive(false);
		}

}
