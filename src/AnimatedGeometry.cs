/*
 * Rocks the object's local rotation back and forth about axis, between -angle and +angle. The
 * amplitude and speed are drawn at random each time the component is enabled. The rotation held at
 * enable is the base that Update multiplies by the swing, and OnDisable puts it back.
 */
using System;
using UnityEngine;

public class AnimatedGeometry : MonoBehaviour
{
	private Transform _transform;

	private Quaternion _rotation;

	private Quaternion _start;

	private Quaternion _end;

	private float _speed;

	public float minAngle = 5f;

	public float maxAngle = 30f;

	public float minSpeed = 0.5f;

	public float maxSpeed = 2f;

	public Vector3 axis = Vector3.right;

	private void Awake()
	{
		this._transform = base.transform;
	}

	private void OnEnable()
	{
		this._rotation = this._transform.localRotation;
		// Uniform pick in [minAngle, maxAngle]; e.g. a random value of 0.5 with the defaults gives
		// 17.5 degrees.
		float angle = UnityEngine.Random.value * (this.maxAngle - this.minAngle) + this.minAngle;
		this._start = Quaternion.AngleAxis(-angle, this.axis);
		this._end = Quaternion.AngleAxis(angle, this.axis);
		this._speed = UnityEngine.Random.value * (this.maxSpeed - this.minSpeed) + this.minSpeed;
	}

	private void OnDisable()
	{
		this._transform.localRotation = this._rotation;
	}

	private void Update()
	{
		// The sine is mapped to [0,1], so a blend of 0.5 is the midpoint between start and end,
		// which is the base rotation itself. The phase follows global time, not the time of
		// enabling.
		this._transform.localRotation = this._rotation * Quaternion.Lerp(this._start, this._end, Mathf.Sin(Time.time * this._speed) * 0.5f + 0.5f);
	}
}
