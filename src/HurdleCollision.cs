/*
 * Watches a hurdle for the "Horse" tag. A solid collision during HorseState.InGame reports a hit
 * once per contact. Entering the trigger volume hides the coin once, adds 10 coins to the stored
 * total, spawns a particle and tells HLM.
 */
using UnityEngine;

public class HurdleCollision : MonoBehaviour {
	bool isDone;
	HorseLevelManager HLM;
	public GameObject  coin;
	public GameObject CoinParticle;
	void Start () {
	

		HLM = GameObject.Find ("HorseLevelManager").GetComponent <HorseLevelManager>();
	}
	bool canReduce = true;
	void Update () {
	
	}
	void OnCollisionEnter(Collision ColObj)
	{
		if(ColObj.gameObject.tag == "Horse" && HLM.horseState == HorseLevelManager.HorseState.InGame && canReduce)
		{
			// canReduce is set again only in OnCollisionExit, so staying in contact counts as a
			// single hit.
			canReduce = false;
			print ("LEVEL FAIL");
			HLM.HurdleHit();
		}
	}
	void OnCollisionExit(Collision ColObj)
	{
		if(ColObj.gameObject.tag == "Horse" && HLM.horseState == HorseLevelManager.HorseState.InGame)
		{
			canReduce = true;
		}
	}
	void OnTriggerEnter(Collider ColObj)
	{
		if(ColObj.tag == "Horse" && !isDone)
		{
			print ("HURDLE DONE");
			isDone = true;
			coin.SetActive(false);
			// The stored "Coins" total defaults to 0 when the key is missing.
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins" , 0) + 10);
			Instantiate(CoinParticle,coin.transform.position,coin.transform.rotation);
			HLM.UpdateCoins();
			HLM.HurdleDone();
		}
	}
}
