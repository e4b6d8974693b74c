/*
 * Runs one timed action each time the object is enabled, picked by flags in priority order: stop
 * particle emission after delay and then destroy or disable, stop emission at once, disable, play
 * an Animation, or destroy. Disabling stops all coroutines, so re-enabling restarts the timer from
 * zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
	public float delay;
	public bool psStop;				//only for particle system
	public bool psDelayStop;		//only for particle system
	public float delayToDestroyAfterStopPS;
	public bool disable;
	public bool animationDestroy;

	public GameObject objToDestroyAfterAnimation;

	// Use this for initialization
	void Start()
	{

	}
	IEnumerator Timer(float delay)
	{
		while (true)
		{
			yield return new WaitForSeconds(delay);
			Destroy(gameObject);
			break;
		}
	}

	IEnumerator AnimationTimer()
	{
		while (true)
		{
			yield return new WaitForSeconds(delay);
			GetComponent<Animation>().Play();
			break;
		}
	}

	IEnumerator PSTimer()
	{
		while (true)
		{
			yield return new WaitForSeconds(delay);
			StopPS();
			if (disable)
			{
				StartCoroutine(TimerDisable(delayToDestroyAfterStopPS));
				break;
			}
			StartCoroutine(Timer(delayToDestroyAfterStopPS));
			break;
		}
	}

	IEnumerator TimerDisable(float delay)
	{
		while (true)
		{
			yield return new WaitForSeconds(delay);
			// psDelayStop turns emission back on just before deactivation, so the particle system
			// emits again when the object is reused.
			if (psDelayStop)
				RestartPS();
			gameObject.SetActive(false);
			break;
		}
	}

	void StopPS()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		var em = ps.emission;
		em.enabled = false;
	}

	void RestartPS()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		var em = ps.emission;
		em.enabled = true;
	}

	void OnEnable()
	{
		// A negative delay turns every action off.
		if (delay >= 0)
		{
			// The wait after emission stops is at least one second, so for example 0.4 becomes
			// 1.0.
			if(delayToDestroyAfterStopPS < 1)
				delayToDestroyAfterStopPS = 1.0f;
			
			if (psDelayStop)
				StartCoroutine(PSTimer());
			else if (psStop)
				StopPS();
			else if (disable)
				StartCoroutine(TimerDisable(delay));
			else if (animationDestroy)
				StartCoroutine(AnimationTimer());
			else if (!disable)
				StartCoroutine(Timer(delay));
		}
	}

	void OnDisable()
    {
		StopAllCoroutines();
    }

	private void Destroy()
    {
		Destroy(objToDestroyAfterAnimation);
    }
}
