/*
 * Plays cash, gold and energy particle effects on request. Update stops gold and cash one scaled
 * second after they start, while energy has no timer here.
 */
using UnityEngine;

public class UIEffects : MonoBehaviour {

	public ParticleSystem CashEffect;
	public ParticleSystem GoldEffect;
	public ParticleSystem EnergyEffect;
	bool isGoldEffect = false;
	bool isCashEffect = false;
	float timerCash = 0;
	float timerGold = 0;


	// Use this for initialization
	void OnEnable () {
		CashEffect.Stop();
		GoldEffect.Stop();
		EnergyEffect.Stop(true);
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// A repeated Show during playback does not reset the timer, so the effect still stops one
		// second after the first call.
		if(isGoldEffect) {
			timerGold += Time.deltaTime;
			if(timerGold >= 1) {
				timerGold = 0;
				GoldEffect.Stop();
				isGoldEffect = false;
			}
				
		}

		if(isCashEffect) {
			timerCash += Time.deltaTime;
			if(timerCash >= 1) {
				timerCash = 0;
				CashEffect.Stop();
				isCashEffect = false;
			}
		}
	}

	public void Show(string typeOfEffect) {
		if(typeOfEffect.Equals("gold")) {
			GoldEffect.Play();
			isGoldEffect = true;
		}

		if(typeOfEffect.Equals("cash")){
			CashEffect.Play();
			isCashEffect = true;
		}

		// Unrecognised strings play nothing; passing true also plays child particle systems.
		if(typeOfEffect.Equals("energy")) {
			EnergyEffect.Play(true);
		}
	}
}
