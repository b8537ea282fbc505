/*
 * Turns a swipe on a UI panel into a shot at the ball. The drag's start and end screen points are
 * projected into world space at about the ball's depth. Their difference is scaled into a force
 * vector, which is applied once if the ball is still kinematic. The ball is found by the
 * "mainBall" tag in Start, so it must exist before the first drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ControlPanel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	private GameObject ball;
	private Vector3 startPos;
	public float speedCoefficient;
	public int Force;
	void Start()
	{
		ball = GameObject.FindGameObjectWithTag("mainBall");
	}
	public void OnBeginDrag(PointerEventData eventData)
	{
		startPos = eventData.position;
		// The start point is projected at 1.1 times the camera-to-ball depth while the end point
		// uses the plain depth, so the two points lie on different planes.
		startPos.z = (ball.transform.position.z - Camera.main.transform.position.z) * 1.1f;
		startPos = Camera.main.ScreenToWorldPoint(startPos);
    }
	public void OnDrag(PointerEventData eventData)
	{
    }
	public void OnEndDrag(PointerEventData eventData)
	{
		Vector3 endPos = eventData.position;
		endPos.z = ball.transform.position.z - Camera.main.transform.position.z;
		endPos = Camera.main.ScreenToWorldPoint(endPos);
		Vector3 shootVector = (endPos - startPos);
		shootVector *= 1.5f;
		// The forward component is replaced by the scaled drag length plus speedCoefficient, so
		// longer swipes shoot harder forward; e.g. a drag of (1, 2, 0.2) becomes (1.5, 3, 0.3),
		// its z becomes about 3.37 + speedCoefficient, then x is doubled to 3.
		shootVector.z = (shootVector.magnitude + speedCoefficient);
		shootVector.x *= 2f;
		if (startPos != endPos)
		{
            // Only a resting kinematic ball is launched; clearing isKinematic hands it to physics,
            // so later swipes add no force until it is respawned, though the hit sound still plays
            // on every drag end.
            if (ball.GetComponent<Rigidbody>().isKinematic == true)
            {
                ball.GetComponent<Rigidbody>().isKinematic = false;
                ball.GetComponent<Rigidbody>().AddForce(shootVector * Force);
            }
		}
		SoundManager.instance.PlaySound(SoundManager.instance.hitBall);
	}
}
