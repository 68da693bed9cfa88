/*
 * After each frame's updates, spawns a splash at each emitter particle whose energy exceeds the
 * emitter's maxEnergy, then zeroes that particle's energy.
 */
using UnityEngine;

public class SplashScript_Legacy : MonoBehaviour
{
	public Transform splash;

	public void LateUpdate()
	{
		Particle[] particles = GetComponent<ParticleEmitter>().particles;
		var i = 0;
		while (i < GetComponent<ParticleEmitter>().particleCount)
		{
			if (particles[i].energy <= GetComponent<ParticleEmitter>().maxEnergy)
			{
				i++;
				continue;
			}
			var newSplash = (Transform)Instantiate(splash, particles[i].position, Quaternion.identity);
			particles[i].energy = 0f;
			// Each spawned splash is removed half a second later.
			Destroy(newSplash.gameObject, 0.5f);
			i++;
		}
		// Writes the edited array back so the zeroed energies take effect.
		GetComponent<ParticleEmitter>().particles = particles;
	}
}
