/*
 * Removes its own GameObject lifetime seconds after Start runs.
 */
using UnityEngine;
public class DestroyParticles : MonoBehaviour
{
    public float lifetime;
    void Start()
    {
        Destroy(gameObject, lifetime);
    }
}
