// Stand-in for NGUI's TweenPosition, which no registry serves: while enabled it moves the local
// position from `from` to `to` over `duration` seconds of game time, ending exactly at `to`.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
	public float duration = 1;
	float factor;

	void Update()
	{
		factor += Engine.DeltaTime / duration;
		if (factor >= 1)
		{
			factor = 1;
			enabled = false;
		}
		transform.localPosition = factor >= 1 ? to : from + (to - from) * factor;
	}

	public void ResetToBeginning()
	{
		factor = 0;
		transform.localPosition = from;
	}

	public void PlayForward()
	{
		enabled = true;
	}
}
