using UnityEngine;
/// <summary>
/// Marks the kicked ball. Target sets hasTriggered when the ball reaches the goal, so each shot
/// counts once; Soccer clears it when the ball is put back on the spawn point.
/// </summary>
public class SoccerBall : MonoBehaviour
{
    public bool hasTriggered;
}
