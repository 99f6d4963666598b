/*
 * A component whose Start, Update and changeColor methods do nothing.
 */
using UnityEngine;

public class ChangeColorAni : MonoBehaviour
{
		
	void Start ()
		{
		}
		
		void Update ()
		{
				
		}
		void changeColor ()
		{
		}
}
