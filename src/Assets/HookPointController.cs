/*
 * A grapple point: it exposes its range and caches its Rigidbody2D in Awake.
 */
using UnityEngine;

public class HookPointController : MonoBehaviour
{
    [SerializeField] private float grappleRange = 4f;

    public float GrappleRange => grappleRange;
    public Rigidbody2D RigidBody { get; private set; }

    private void Awake()
    {
        RigidBody = GetComponent<Rigidbody2D>();
    }
}
