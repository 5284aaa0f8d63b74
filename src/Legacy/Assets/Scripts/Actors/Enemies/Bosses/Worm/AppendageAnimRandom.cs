/*
 * Randomizes the allTeeth clip on start: half the time it plays forward at 0.5–1 speed, otherwise
 * in reverse from its end.
 */
using UnityEngine;

public class AppendageAnimRandom : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		if(animation != null && animation["allTeeth"] != null)
		{
			if(DravalixMath.FiftyFifty())
			{
				animation["allTeeth"].speed = Random.Range(0.5f, 1);
			}
			else
			{
				animation["allTeeth"].normalizedTime = 1;
				animation["allTeeth"].speed = Random.Range(-1, -(0.5f));
			}
		}
	}
}
