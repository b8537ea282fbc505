/*
 * Counts each ball once when it enters this trigger, spawns the next ball, and adds or subtracts a
 * point depending on the saved Target flag.
 */
using UnityEngine;

public class Target : MonoBehaviour {
	public Soccer soccer;
	void OnTriggerEnter(Collider other)
	{
		if(!other.GetComponent<SoccerBall>().hasTriggered)
		{
			other.GetComponent<SoccerBall>().hasTriggered=true;
			StartCoroutine(soccer.spawnBall ());

			if(PlayerPrefs.GetInt ("Target") == 1)
			{
				soccer.countBall++;
				PlayerPrefs.SetInt("Target",0);
			}else{
				soccer.countBall--;
			}
		}
	}
}
