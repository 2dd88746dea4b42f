using UnityEngine;

/// <summary>
/// The body of an AI unit: its model (Model, a prefab until Awake puts a copy of it under the unit)
/// with its skeleton and colliders, the model it shows when destroyed, and its ragdoll.
/// </summary>
public class AIModel : MonoBehaviour
{
	public GameObject Model;
	public GameObject DestroyedModel;
	public AnimationCullingType ForceCullingType = AnimationCullingType.BasedOnRenderers;
	/// <summary>The body's bounds around the unit, for culling.</summary>
	public Bounds BodyBoundingBoxSize = new Bounds(Vector3.up, new Vector3(1f, 2f, 1f));

	protected GameObject _model;
	protected Transform _transform;

	protected virtual void Awake()
	{
		_transform = transform;
		if (Model == null)
		{
			return;
		}
		_model = Model.transform.IsChildOf(_transform) ? Model : (GameObject)Instantiate(Model);
		_model.name = Model.name;
		_model.transform.parent = _transform;
		_model.transform.localPosition = Vector3.zero;
		_model.transform.localRotation = Quaternion.identity;
		Model = _model;
		InitSkeleton();
		ConstructCollider();
	}

	protected virtual void InitSkeleton()
	{
	}

	protected virtual void ConstructCollider()
	{
	}

	protected virtual void SwitchCollider(bool enable)
	{
	}

	/// <summary>
	/// A ragdoll's bodies fall freely; otherwise the animation moves them.
	/// </summary>
	public virtual void SwitchRagdoll(bool enabled)
	{
		foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
		{
			body.isKinematic = !enabled;
		}
		SwitchCollider(!enabled);
	}

	/// <summary>
	/// A hit may tear parts off the body; a plain model keeps them.
	/// </summary>
	public virtual void DetachSomePieces(HitDescriptor hitDescriptor)
	{
	}

	/// <summary>
	/// Where the unit's gun is aimed from.
	/// </summary>
	public virtual Vector3 GetAimingBoneLocation()
	{
		return transform.position;
	}
}
