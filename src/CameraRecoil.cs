/*
 * Adds decaying recoil kicks to the camera rotation as an effect registered with CameraRoot.
 * AddEffector queues a kick with random pitch and yaw inside the configured ranges. Each Update
 * ages every kick and weights it by its squared remaining life. It then blends the kicks' targets
 * into the pitch and yaw that GetTransfomRotation returns, scaled along RecoilAmplitude's
 * rise-and-fall curve. Kicks must be added before the first Update, since an empty list makes the
 * component unregister and destroy itself. CompensateUserInput shifts the targets by the given
 * deltas without letting them change sign.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CameraRecoil : MonoBehaviour , ICameraBaseEffect 
{
	public float PitchMin = 5f;
	public float PitchMax = 6f;
	public float YawMin = 1f;
	public float YawMax = 2f;
	public float Duration = 1f;
	public float ImpulsePower = 0.5f;
	public float PushbackPower = 1.5f;
	public float GlobalMaximum = 1f/3f;
	
	private class Effector
	{
		public float TargetPitch;
		public float TargetYaw;
		public float LifeTime;
		public float Weight;

		public Effector(float targetPitch, float targetYaw, float duration)
		{
			TargetPitch = targetPitch;
			// Yaw direction is a coin toss: Range(0,100) yields 0 to 99, half of them below 50.
			TargetYaw = UnityEngine.Random.Range(0,100) < 50 ? -targetYaw : targetYaw;
			LifeTime = duration;
			Weight = 0;
		}
	}
	List<Effector> _effectors = new List<Effector>();
	float _currentPitch;
	float _currentYaw;

	private float RecoilAmplitude(float normalizedTime)
	{
		// Zero at 0 and 1 and positive between, because Start keeps ImpulsePower below
		// PushbackPower; e.g. 0.5 and 1.5 at 0.25 give 0.5 - 0.125 = 0.375.
		return Mathf.Pow(normalizedTime, ImpulsePower) - Mathf.Pow(normalizedTime, PushbackPower);
	}

	//ICameraBaseEffect
	public GameObject GetGameObject()
	{
		return gameObject;
	}	
	
	public MonoBehaviour GetMonoBehaviour()
	{
		return this;
	}

	public void SetEffectEnable(bool enable)
	{
		enabled = enable;
	}

	//MonoBehaviour
	void Awake()
	{
	}

	void Start()
	{
		ImpulsePower = Mathf.Clamp(ImpulsePower,0f,1f);
		PushbackPower = PushbackPower < ImpulsePower + 0.1f ? ImpulsePower + 0.1f : PushbackPower;
		
		PitchMax = PitchMax < PitchMin ? PitchMin : PitchMax;
		YawMax = YawMax < YawMin ? YawMin : YawMax;

		CameraRoot.AddCameraEffect(this);
	}

	void Update () 
	{
		_currentPitch = 0;
		_currentYaw = 0;
		bool listModified = false;
		float sumWeight = 0;
		
		foreach(var effect in _effectors)
		{
			effect.LifeTime -= Time.deltaTime;
			effect.Weight = Mathf.Clamp01(effect.LifeTime / Duration);
			// E.g. Duration 1 and LifeTime 0.5 give weight 0.25; expired kicks weigh 0.
			effect.Weight = Mathf.Pow(effect.Weight,2);
			sumWeight += effect.Weight;
			listModified = listModified || (effect.LifeTime < 0);
		}
		
		if(sumWeight > 0f)
		{
			foreach(var effect in _effectors)
			{
				//in worst case, 2 recoil running at same time, giving us more than intended 'GlobalMaximum'
				//so to avoid this, we set a multiplier to prevent recoil to exceed there limit.

				//to calculate this multiplier, we need to remove weight influance from current frame
				//so we reverse RecoilAmplitude function
				
				float globalMultiplier = 1/RecoilAmplitude(GlobalMaximum) * RecoilAmplitude( Mathf.Clamp01( 1f - (effect.LifeTime / Duration) ) );

				// Dividing by sumWeight makes the weights add to 1, so concurrent kicks are
				// averaged rather than summed.
				_currentPitch += effect.TargetPitch * globalMultiplier * effect.Weight / sumWeight;
				_currentYaw += effect.TargetYaw * globalMultiplier  * effect.Weight / sumWeight;
			}
		}
		
		if(listModified)
		{
			// Only the first expired kick is removed per frame; any others weigh 0 until later
			// frames remove them.
			int id = _effectors.FindIndex((eff)=>{
				return eff.LifeTime < 0;
			});
			if(id != -1)
			{
				_effectors.RemoveAt(id);
			}
		}
		
		if(_effectors.Count == 0)
		{
			CameraRoot.RemoveCameraEffect(this);
			Destroy(this);
		}
	}
	
	public void AddEffector()
	{
		_effectors.Add(new Effector(UnityEngine.Random.Range(PitchMin,PitchMax),UnityEngine.Random.Range(YawMin,YawMax),Duration));
	}
	
	public void CompensateUserInput(float dPitch, float dYaw)
	{
		if(dPitch != 0 || dYaw != 0)
		{
			foreach(var effect in _effectors)
			{
				if(effect.TargetPitch > 0f)
				{
					effect.TargetPitch += dPitch;
					effect.TargetPitch = effect.TargetPitch < 0 ? 0 : effect.TargetPitch;
				}

				// The sign is taken before adding, so yaw may shrink to zero but never cross it:
				// e.g. -1.5 plus 2 becomes 0.
				float targetYawSign = Mathf.Sign(effect.TargetYaw);
				effect.TargetYaw += dYaw;

				if(targetYawSign < 0)
				{
					effect.TargetYaw = effect.TargetYaw > 0 ? 0 : effect.TargetYaw;
				}
				else if(targetYawSign > 0)
				{
					effect.TargetYaw = effect.TargetYaw < 0 ? 0 : effect.TargetYaw;
				}
				else
				{
					effect.TargetYaw = 0;
				}
			}
		}
	}
	
	public bool IsPlaying()
	{
		return _effectors.Count > 0;
	}

	public bool IgnoreDisabled()
	{
		return false;
	}

	public Vector3 GetTransfomOffset()
	{
		return Vector3.zero;
	}

	public Quaternion GetTransfomRotation()
	{
		return Quaternion.Euler(-_currentPitch, _currentYaw, 0 );
	}
}
