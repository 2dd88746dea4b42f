using UnityEngine;

/// <summary>
/// A trail that flies from its start point towards its end point at its speed, for its fly time,
/// then goes.
/// </summary>
public class BulletFlyingTrail : BulletTrail
{
	public float Speed;

	private float _timeFly;
	private float _time;

	public bool Overpowered
	{
		get; private set;
	}

	public float TimeFly
	{
		set
		{
			_timeFly = value;
			Destroy(gameObject, value);
		}
	}

	public override void Init(BulletTrailFactory.BulletTrailRequest request)
	{
		LifeTime = 0f;
		base.Init(request);
		transform.position = StartPoint;
	}

	/// <summary>
	/// The shot was overpowered: the trail shows it.
	/// </summary>
	public void ShowOverpowered()
	{
		Overpowered = true;
	}

	private void Update()
	{
		_time = Mathf.Min(_time + Time.deltaTime, _timeFly);
		transform.position = StartPoint + (EndPoint - StartPoint).normalized * Speed * _time;
	}
}
