using System;
using UnityEngine;

[Serializable]
public class SplashScript_Legacy : MonoBehaviour
{
	public Transform splash;

	public void LateUpdate()
	{
		// The particles array is a copy, so changes only take effect when it is assigned back
		// after the loop.
		Particle[] particles = GetComponent<ParticleEmitter>().particles;
		var num = 0;
		while (num < GetComponent<ParticleEmitter>().particleCount)
		{
			if (particles[num].energy <= GetComponent<ParticleEmitter>().maxEnergy)
			{
				num++;
				continue;
			}
			var value = (Transform)Instantiate(splash, particles[num].position, Quaternion.identity);
			// Zero energy ends the particle, so it cannot splash again next frame.
			particles[num].energy = 0f;
			Destroy(value.gameObject, 0.5f);
			num++;
		}
		GetComponent<ParticleEmitter>().particles = particles;
	}

	public void Main()
	{
	}
}
