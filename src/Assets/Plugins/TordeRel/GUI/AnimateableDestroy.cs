using System.Collections;
using UnityEngine;

public class AnimateableDestroy : MonoBehaviour
{
	// Plays the object's default animation (its disappearing), then destroys the object.
	public void AnimatedDestroy()
	{
		Animation anim = GetComponent<Animation>();
		if (anim != null && anim.Play())
		{
			StartCoroutine(_DestroyAfter(anim));
		}
		else
		{
			Destroy(gameObject);
		}
	}

	IEnumerator _DestroyAfter(Animation anim)
	{
		while (anim.isPlaying)
		{
			yield return null;
		}
		Destroy(gameObject);
	}
}
