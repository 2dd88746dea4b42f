/*
 * Breaks a model apart into physics pieces as soon as it starts. Awake freezes every child
 * rigidbody, inactive ones included, and records their mean position. Start calls Break with the
 * serialized hitDescriptor.
 */
using UnityEngine;

public class AIEnemyDestructibleModel : MonoBehaviour
{
    private Rigidbody[] _rigidBodies;
    public HitDescriptor hitDescriptor;

    private float _explosionRadius = 10.0f;
    private float _upwardsModifier = 5.0f;

    private Vector3 _geometryCenter = Vector3.zero;

    void Awake()
    {
        _rigidBodies = GetComponentsInChildren<Rigidbody>(true);
		
        // Each body is frozen here, and its position is summed for the centre.
        if (_rigidBodies != null)
        {
            foreach (var rigidbody in _rigidBodies)
            {
                EnablePhysics(rigidbody, false);
                _geometryCenter += rigidbody.transform.position;
            }

            // The bodies' mean position; with no bodies it stays at zero.
            _geometryCenter *= 1.0f / Mathf.Max(1, _rigidBodies.Length);
        }
    }

    void EnablePhysics(Rigidbody rigidBody, bool enable)
    {
        rigidBody.isKinematic = !enable;
        rigidBody.useGravity = enable;
    }

	public void Start ()
	{
		Break(hitDescriptor);
	}
	
    public void Break(HitDescriptor hitDescriptor)
    {
        // The normal is cleared, and the position is reset for each body, so every hit effect
        // spawns at its own piece.
        hitDescriptor.normal = Vector3.zero;
        foreach (var rigidbody in _rigidBodies)
        {
            EnablePhysics(rigidbody, true);
            hitDescriptor.position = rigidbody.position;
            EffectsRoot.SpawnHitEffect("HumanRailGunHit", hitDescriptor);
            // Each piece is pushed away from the shared centre using the hit's explosion power, a
            // radius of 10 and an upward modifier of 5.
            rigidbody.AddExplosionForce(hitDescriptor.powerExplosion, _geometryCenter, _explosionRadius, _upwardsModifier);
        }
    }
}
