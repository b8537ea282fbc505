/*
 * Scores a shot when the ball leaves this trigger, then moves the target to a new random spot.
 * Each instance acts as either the outer target (+10) or the center (+20). A hit adds to Soccer's
 * static score and coin counter and sets coinUp so Soccer can award a coin. It also spawns the
 * matching effect at the ball and records the zone in the "Target" PlayerPrefs key.
 */
using System;
using UnityEngine;
public class DynamicTarget : MonoBehaviour
{
    /// <summary>
    /// The int overload of Random.Range excludes its maximum, so new positions get x in -6..5 and y
    /// in 2..5, always at depth Z.
    /// </summary>
    private int minX = -6;
    private int maxX = 6;
    public int cell = 2;
    private int minY = 2;
    private int maxY = 6;
    private int Z = 7;
    public enum OptionsList
    {
        target,
        center,
    }
    public OptionsList addScore;
    public bool isNoMoving;
    public ParticleSystem effect1;
    public ParticleSystem effect2;
    public Soccer soccer;
    public GameObject dynTarget;
	void Start ()
	{
        PlayerPrefs.SetInt("Target", 0);
        if (!isNoMoving)
        {
            dynTarget.transform.position = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), Z);
        }
	}
    void OnTriggerExit(Collider other)
    {
        // Only an exit by a ball whose hasTriggered is not true counts; Soccer sets that flag back
        // to false whenever it respawns the ball.
        if (other.GetComponent<SoccerBall>().hasTriggered != true)
        { 
            		// Reset first, then overwritten by the branch below: it ends as 1 for a center
            		// hit and 0 for an outer hit.
            		PlayerPrefs.SetInt("Target", 0);
            dynTarget.transform.position = new Vector3(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY), Z);
            if (addScore == OptionsList.center)
            {
                PlayerPrefs.SetInt("Target", 1);
                Soccer.score += 20;
                Soccer.scoreToCoin += 20;
                Soccer.coinUp = true;
                Instantiate(effect2, other.gameObject.transform.position, Quaternion.Euler(-90, 0, 0));
            }
            else if (addScore == OptionsList.target)
            {
                PlayerPrefs.SetInt("Target", 0);
                Soccer.score += 10;
                Soccer.scoreToCoin += 10;
                Soccer.coinUp = true;
                Instantiate(effect1, other.gameObject.transform.position, Quaternion.Euler(-90, 0, 0));
            }
        }
    }
}
