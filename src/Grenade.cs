/*
 * Throws a physics-driven grenade that explodes after a fixed time. Fire turns physics on,
 * detaches the object, aims it from StartPosition toward EndPosition, tilts it by StartDeltaAngle,
 * and sets its speed and spin before starting a timer. When LiveTime has passed, BlowUp takes an
 * Explosion from the projectile factory at the current position, fires it with the same
 * parameters, and parks the grenade with physics off.
 */
using System.Collections;

using UnityEngine;

public class Grenade : Projectile
{
	public Explosion ExplosionObject;
	public float Range = 5f;
	public float TankRange = 15f;

	public float Velocity = 20f;
	public Vector3 StartDeltaAngle = new Vector3(-15f, 0f, 0f);
	public float Torque = 100f;
	public float LiveTime = 5f;

	private SphereCollider col;
	private Rigidbody rBody;

	private SerializableProjectileLaunchParameters _launchParameters;

	private void Awake()
	{
		col	= GetComponent<SphereCollider>();
		rBody = GetComponent<Rigidbody>();
	}

	private void Update()
	{
		// The collider radius peaks at half of Velocity and shrinks toward rest or full speed,
		// clamped to 0.1–0.3. Example: with Velocity 20, a speed of 10 gives 10/20 = 0.5, clamped
		// to 0.3; a speed of 20 gives 0, clamped to 0.1.
		col.radius = Mathf.Clamp(((Velocity / 2f) - Mathf.Abs(rBody.velocity.magnitude - Velocity / 2f)) / Velocity, 0.1f, 0.3f);
	}

	private void BlowUp(Vector3 point)
	{
		Explosion explosion = MainSingleton.ProjectileFactory.GetInstanceByPrefab(ExplosionObject, point, Quaternion.identity) as Explosion;
		if (explosion)
		{
			explosion.Fire(_launchParameters);
		}

		Kill();
		// Physics is turned off after parking so the pooled grenade stays still until the next
		// Fire.
		EnablePhysics(false);
	}


	/// <summary>
	/// Attach to the parent transform and reset local position and rotation
	/// </summary>
	/// <param name="parent"></param>
	public void BindTo(Transform parent)
	{
		transform.parent = parent;
		if (parent != null)
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// When we disablePhysics – it is kinematic rigidbody.
	/// </summary>
	/// <param name="enable"></param>
	public void EnablePhysics(bool enable)
	{
		rigidbody.isKinematic = !enable;
		rigidbody.useGravity = enable;
		rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
	}

	public void Fire(SerializableProjectileLaunchParameters launchParameters)
	{
		_launchParameters = launchParameters;
		
		EnablePhysics(true);
		BindTo(null);

		transform.position = launchParameters.StartPosition;
		Vector3 dir = launchParameters.EndPosition - launchParameters.StartPosition;
		transform.rotation = Quaternion.LookRotation(dir.normalized);

		// The tilt is applied in local space, so the default -15 about x pitches the throw upward.
		transform.Rotate(StartDeltaAngle);

		// The start speed is Velocity along the tilted forward direction, scaled by the speed
		// coefficient.
		rigidbody.velocity = transform.TransformDirection(new Vector3(0, 0, Velocity)) * launchParameters.GetProjectileSpeedCoef();
		rigidbody.AddRelativeTorque(Vector3.right * Torque);
		StartCoroutine(WaitAndExplode(LiveTime));
	}

	private void OnDrawGizmos()
	{
		if (_launchParameters != null)
		{
			Vector3 size = new Vector3(0.5f, 0.5f, 0.5f);
			Gizmos.color = Color.red;
			Gizmos.DrawCube(_launchParameters.StartPosition, size);
			Gizmos.color = Color.blue;
			Gizmos.DrawCube(_launchParameters.EndPosition, size);
			Gizmos.color = Color.white;
			Gizmos.DrawWireSphere(_launchParameters.EndPosition, _launchParameters.Range1);
		}
	}

	private IEnumerator WaitAndExplode(float time)
	{
		yield return new WaitForSeconds(time);

		BlowUp(transform.position);
	}
}
