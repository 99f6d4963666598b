/*
 * Animates a target object's material colour, local scale and local rotation with coroutines.
 * Start caches the target's transform and material, defaulting to this object, and may start an
 * endless colour cycle. PlayEffct starts a one-shot tween for each enabled part. Each one-shot
 * tween moves a 0 to 1 lerp value by frame time over its duration and stops once that duration has
 * passed. Colour writes go to the property that GetColorPropertyNameId picks.
 */
using UnityEngine;
using System.Collections;

public class GameGetPropEffectController : MonoBehaviour
{
		
		#region CollectProperty

		/// <summary>
		/// Gets the collect color property name.
		/// You must set the color value into material
		/// with color name id getting from here 
		/// </summary>
		/// <value>The m collect color property names.</value>
		string[] mCollectColorPropertyNames;
		
		public GameObject targetGameObject;
		public float ColorChangeDuration = 1f;
		public Color fromColor = Color.white;
		public Color toColor = Color.white;
		
		public float ScaleChangeDuration = 1f;
		public Vector3 fromScale = Vector3.one;
		public Vector3 toScale = Vector3.one;
		
		public float EularChangeDuration = 1f;
		public Vector3 fromEurlarAngle = Vector3.zero;
		public Vector3 toEurlarAngle = Vector3.zero;
		
		public bool ColorChangeFunction;
		public bool ColorAutoChange;
		public WrapMode changeWrapMode;
		public float[] mColorDuration;
		public Color[] mColor;
		
		public bool ScaleChangeFunction;
		public bool EularChangeFunction;
		
		Transform mTargetTrans;
		Material mTargetMaterial;
		
		#endregion
		
		#region BaseFunction

		void Start ()
		{
				mCollectColorPropertyNames = new string[] {"_Color", "_MainColor", "_TintColor"
				};
				if (targetGameObject == null) {
						targetGameObject = gameObject;
				}
				mTargetTrans = targetGameObject.transform;
				// Reading renderer.material gives this renderer its own material instance, so
				// colour writes stay on this object.
				mTargetMaterial = targetGameObject.renderer.material;
		
				if (ColorAutoChange) {
						StartCoroutine (ChangeColorAuto ());
				}
		}
		#endregion
		
		#region Special Function

		public void PlayEffct (bool pIsForward = true)
		{
				//collect color change
				if (ColorChangeFunction) {
						StartCoroutine (ChangColor ());
				}
		
				//scale change
				if (ScaleChangeFunction) {
						StartCoroutine (ChangeScale ());
				}
		
				//eular change
				if (EularChangeFunction) {
						StartCoroutine (ChangeRotate ());
				}
		}
		
		IEnumerator ChangColor ()
		{
				float tEndTime = Time.time + ColorChangeDuration;
				bool tIsPlaying = (tEndTime > Time.time);
				float tLerpValue = 0;
				// For example, a 0.5 second duration gives a speed of 2, so the lerp value is
				// about 0.5 after 0.25 seconds. Color.Lerp clamps, so an overshoot on the last
				// frame still lands on toColor. A duration of zero or less ends the loop before it
				// starts.
				float tLerpSpeed = 1 / ColorChangeDuration;

				string tColorNameId = GetColorPropertyNameId ();
				// An empty name means the material has none of the known colour properties.
				if (tColorNameId == string.Empty) {
						Debug.LogError ("You must select a Shader which has a color property !");
						yield break;
				}	

				while (tIsPlaying) {
						tLerpValue += (Time.deltaTime) * tLerpSpeed;
						Color tColor = Color.Lerp (fromColor, toColor, tLerpValue);
						mTargetMaterial.SetColor (tColorNameId, tColor);
						yield return new WaitForEndOfFrame ();
						tIsPlaying = (tEndTime > Time.time);
				}
		}
		
		IEnumerator ChangeColorAuto ()
		{
				int tCurIndex = 0;
				// With per-step durations, the cycle starts from mColor[0] toward mColor[1]. Step
				// i runs from mColor[i] to mColor[i+1], so mColor needs one more entry than
				// mColorDuration.
				if (mColorDuration.Length > 0) {
						ColorChangeDuration = mColorDuration [tCurIndex];
						fromColor = mColor [tCurIndex];
						toColor = mColor [tCurIndex + 1];
				} 
					
				float tLerpValue = 0;
				float tLerpSpeed = 1 / ColorChangeDuration;


				string tColorNameId = GetColorPropertyNameId ();
				if (tColorNameId == string.Empty) {
						Debug.LogError ("You must select a Shader which has a color property !");
						yield break;
				}
				
				float tChangeDir = 1f;

				// Checked every frame, so clearing ColorAutoChange ends the cycle.
				while (ColorAutoChange) {
						if (changeWrapMode == WrapMode.Loop) {
								tLerpValue += (Time.deltaTime) * tLerpSpeed * tChangeDir;
								// Loop mode restarts at 0 and moves to the next step. With two
								// durations and three colours, the steps run 0 to 1, 1 to 2, then
								// 0 to 1 again.
								if (tLerpValue > 1f) {
										tLerpValue = 0;
										if (mColorDuration.Length > 0) {
												tCurIndex++;
												if (tCurIndex >= mColorDuration.Length) {
														tCurIndex = 0;
												}
												fromColor = mColor [tCurIndex];
												toColor = mColor [tCurIndex + 1];
										
												ColorChangeDuration = mColorDuration [tCurIndex];
										}
										tLerpSpeed = 1 / ColorChangeDuration;
								}
						
						} else if (changeWrapMode == WrapMode.PingPong) {
								tLerpValue += (Time.deltaTime) * tLerpSpeed * tChangeDir;
								if (tLerpValue >= 1f) {
										tChangeDir = -1f;
								} else if (tLerpValue <= 0) {
										tChangeDir = 1f;
								}
						}
						Color tColor = Color.Lerp (fromColor, toColor, tLerpValue);
						mTargetMaterial.SetColor (tColorNameId, tColor);
						yield return new WaitForEndOfFrame ();
				}
		}
		
		IEnumerator ChangeScale ()
		{
				// Same timing as the colour tween: the lerp value grows by frame time over
				// ScaleChangeDuration, and Vector3.Lerp clamps an overshoot.
				float tEndTime = Time.time + ScaleChangeDuration;
				bool tIsPlaying = (tEndTime > Time.time);
				float tLerpValue = 0;
				float tLerpSpeed = 1 / ScaleChangeDuration;

				while (tIsPlaying) {
						tLerpValue += (Time.deltaTime) * tLerpSpeed;
						Vector3 tScale = Vector3.Lerp (fromScale, toScale, tLerpValue);
						mTargetTrans.localScale = tScale;
						yield return new WaitForEndOfFrame ();
						tIsPlaying = (tEndTime > Time.time);
				}
		}

		IEnumerator ChangeRotate ()
		{
				// Rotation is lerped per Euler component, so it follows the component values
				// rather than the shortest turn.
				float tEndTime = Time.time + EularChangeDuration;
				bool tIsPlaying = (tEndTime > Time.time);
				float tLerpValue = 0;
				float tLerpSpeed = 1 / EularChangeDuration;

				while (tIsPlaying) {
						tLerpValue += (Time.deltaTime) * tLerpSpeed;
						Vector3 tEulerAngle = Vector3.Lerp (fromEurlarAngle, toEurlarAngle, tLerpValue);
						mTargetTrans.localEulerAngles = tEulerAngle;
						yield return new WaitForEndOfFrame ();
						tIsPlaying = (tEndTime > Time.time);
				}
		}
		#endregion
		
		#region Property

		string GetColorPropertyNameId ()
		{
				string tColorPropertyName = string.Empty;
				foreach (string tColorName in mCollectColorPropertyNames) {
						// There is no break, so when the material has several of the names, the
						// last one in the list wins. For example, _Color and _TintColor give
						// _TintColor. An empty result means none matched.
						if (mTargetMaterial.HasProperty (tColorName)) {
								tColorPropertyName = tColorName;
						}
				}		
				return tColorPropertyName;
		}
		#endregion
}
