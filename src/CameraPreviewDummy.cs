/*
 * Moves this object's transform along a trajectory over a set number of seconds, in play mode or
 * in the editor. Init must come first: it creates an iterator at the trajectory start and snaps
 * the object there. Each Update while playing advances _currentTime, maps its share of the
 * duration through the FactorMove curve to a distance along the trajectory, and moves the iterator
 * there. Reaching the duration calls Finish, which rewinds the time to zero and fires the
 * completion callback once.
 */
using UnityEngine;
using TrajectoryData;

[ExecuteInEditMode]
public class CameraPreviewDummy : MonoBehaviour
{
	private ITrajectoryMover _trajectoryMovier;
	private IIteratorMover _iteratorMovier;
	private AnimationCurve _factor;
	private float _currentTime;
	private float _trajectoryLength;
	private float _realtimeSinceStartup;
	private bool _isPlaying;
	private FinishMovingDelegate _finishMoveDelegate;

	public float _time = 5f;

	//Controllers
	public float CurrentTime
	{
		get{ return _currentTime; }
		set
		{
			// Seeks without playing: e.g. with _time 5, setting 7 stores 5 and places the object
			// at the trajectory end.
			_currentTime = Mathf.Clamp(value, 0.0f, _time);
			MoveCamera(_currentTime);
		}
	}

	public bool IsPlaying
	{
		get {return _isPlaying;}
	}

	public static GameObject CreateAndPlay(Trajectory trajectory, float time, FinishMovingDelegate del)
	{
		CameraPreviewDummy cameraPreviewDummy = Create();
		cameraPreviewDummy.Run(trajectory.GetTrajectoryMovier(), time, del);
 
		return cameraPreviewDummy.gameObject;
	}

	public static CameraPreviewDummy Create()
	{
		GameObject goCameraPreviewDummy = new GameObject("CameraTransitionMover");
		CameraPreviewDummy cameraPreviewDummy = goCameraPreviewDummy.AddComponent<CameraPreviewDummy>();
		return cameraPreviewDummy;
	}

	//Methods
	public void Init(ITrajectoryMover trajectoryMovier)
	{
		_trajectoryMovier = trajectoryMovier;
		_trajectoryLength = _trajectoryMovier.Length;
		_iteratorMovier = _trajectoryMovier.GetIteratorMover(_trajectoryMovier.Start);
		MoveCamera(_iteratorMovier.GetPoint(), _iteratorMovier.GetRotation());
	}

	public void Run(ITrajectoryMover trajectoryMovier, float time, FinishMovingDelegate completeDelegate)
	{
		Init(trajectoryMovier);
		Run(time, completeDelegate);
	}

	public void Run(float time, FinishMovingDelegate completeDelegate)
	{
		_finishMoveDelegate = completeDelegate;
		Run(time);
	}

	public void Run(float time)
	{
		_time = time;
		// A run left exactly at the end restarts from zero; any other time resumes from where it
		// stopped.
		if (Mathf.Approximately (_currentTime, _time))
			_currentTime = 0.0f;

		_realtimeSinceStartup = Time.realtimeSinceStartup;

		_isPlaying = true;

		// Steps once immediately; in play mode this first step already adds one Time.deltaTime.
		Update();
	}

	public void Stop()
	{
		_isPlaying = false;
	}

	public void Finish()
	{
		_isPlaying = false;
		_currentTime = 0;

		// Cleared before the call, so a run that the callback starts keeps its own callback.
		FinishMovingDelegate finishMoveDelegate = _finishMoveDelegate;
		_finishMoveDelegate = null;

		if (finishMoveDelegate != null)
			finishMoveDelegate();
	}

	private void MoveCamera(Vector3 position, Quaternion rotation)
	{
		transform.position = position;
		transform.rotation = rotation;
	}

	private void MoveCamera(float currentTime)
	{
		if (_trajectoryMovier == null)
			return;

		float normalizedTime = Mathf.Clamp01(currentTime / _time);
		
		if(_factor == null)
		{
			_factor = PlayerHelper.Config.FactorMove;
		}

		float factorknot = _factor.Evaluate(normalizedTime);
		float distanceTimesFaktorknots =  _trajectoryLength * factorknot;
		
		// MoveTo takes an offset, not a target: e.g. length 100 and curve value 0.4 give a target
		// of 40, so an iterator at 30 moves by 10.
		_trajectoryMovier.MoveTo(_iteratorMovier, (distanceTimesFaktorknots - _iteratorMovier.GetPosition()));
		
		MoveCamera(_iteratorMovier.GetPoint(), _iteratorMovier.GetRotation());
	}

	private void Update()
	{
		if (_isPlaying)
		{
			if(_trajectoryMovier != null)
			{
				float dt = Time.deltaTime;

				// Outside play mode the step is the real time since the previous Update or Run.
				if(!Application.isPlaying)
					dt = Time.realtimeSinceStartup - _realtimeSinceStartup;

				_currentTime += dt;
				
				if(_currentTime > _time)
				{
					_currentTime = _time;
				}

				MoveCamera(_currentTime);

				if (Mathf.Approximately(_currentTime, _time))
					Finish();

				_realtimeSinceStartup = Time.realtimeSinceStartup;
			}
		}
	}

}
