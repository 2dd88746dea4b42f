/*
 * A design marker for a player position. It carries cover type, transition animations, camera and
 * aiming overrides, and a short-lived list of warning markers. Update ages the markers and drops
 * expired ones. Neighbouring points are found by id through the current blocking's points
 * controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class VantagePointAimingParametersOverride
{
	public float CameraHorizontalLeftAngle = 45f;

	public float CameraHorizontalRightAngle = 45f;

	public float CameraVerticalUpAngle = 45f;

	public float CameraVerticalDownAngle = 25f;
}

public class VantagePoint : DesignDummy
{
	public enum CoverTypeEnum
	{
		CoverNone,
		CoverSitting,
		CoverStandingLeft,
		CoverStandingRight
	}

	public enum TransitionOutAnimationType
	{
		Default,
		RunBack,
		RunLeft,
		RunRight,
		RunLeftForvard,
		RunRightForvard,
		JumpOverHigh,
		JumpOverLow
	}

	public enum TransitionInAnimationType
	{
		Default,
		RunFromBack,
		RunFromLeft,
		RunFromRight
	}

	public class WarningMarker
	{
		/// <summary>
		/// Scaled seconds accumulated by VantagePoint.Update; the marker is dropped once this
		/// passes _time.
		/// </summary>
		public float _currentTime;

		public float _time;

		public float _timeGlow;

		public WarningMarkerType _type;

		public WarningMarker(WarningMarkerType type, float time, float timeGlow)
		{
			this._currentTime = 0f;
			this._type = type;
			this._time = time;
			this._timeGlow = timeGlow;
		}
	}

	[SerializeField]
	public VantagePoint.TransitionOutAnimationType _transitionOutType;

	[SerializeField]
	public VantagePoint.TransitionInAnimationType _transitionInType;

	[SerializeField]
	public List<AIDestructionBehaviour> Covers;

	public VantagePoint.CoverTypeEnum CoverType;

	public int id;

	public bool ArrivableVantagePoint;

	public bool CameraBorderBounce;

	public bool OverrideAiming;

	public VantagePointAimingParametersOverride AimingOverrideParams;

	public bool OverrideLowCameraPoint;

	public float LowCameraPoint;

	public bool OverrideHighCameraPoint;

	public float DefaultPitchAngle;

	public float HighCameraPoint = 2f;

	public StationaryGun PlacedStationaryGun { get; private set; }

	private List<VantagePoint.WarningMarker> _warningMarkerList = new List<VantagePoint.WarningMarker>();

	public override void SetVisible(bool visible)
	{
		base.SetVisible(visible);
	}

	public void AddWarningMarker(VantagePoint.WarningMarker warningMarker)
	{
		this._warningMarkerList.Add(warningMarker);
	}

	public void RemoveWarningMarker(VantagePoint.WarningMarker warningMarker)
	{
		this._warningMarkerList.Remove(warningMarker);
	}

	public VantagePoint.WarningMarker GetWarningMarker()
	{
		// Returns the oldest marker still held, or null.
		if (this._warningMarkerList.Count <= 0)
		{
			return null;
		}
		return this._warningMarkerList[0];
	}

	public VantagePoint.WarningMarker[] GetWarningMarkers()
	{
		// Returns a copy, so callers can keep it while the list changes.
		return this._warningMarkerList.ToArray();
	}

	private void Update()
	{
		if (this._warningMarkerList.Count <= 0)
		{
			return;
		}
		// The loop runs backwards so RemoveAt doesn't shift entries not yet visited. Nothing ages
		// while paused. While a bullet or rocket camera exists, every marker is removed.
		for (int i = this._warningMarkerList.Count - 1; i >= 0; i--)
		{
			if (!TimeManager.IsPaused())
			{
				this._warningMarkerList[i]._currentTime += TimeManager.DeltaTimeScaled;
				if (this._warningMarkerList[i]._currentTime > this._warningMarkerList[i]._time || BulletCamera.Exists || RocketCamera.Exists)
				{
					this._warningMarkerList.RemoveAt(i);
				}
			}
		}
	}

	public bool ContainsCover()
	{
		return this.CoverType != VantagePoint.CoverTypeEnum.CoverNone;
	}

	/// <summary>
	/// True unless some non-null cover has a level not yet destroyed. Null covers, covers with no
	/// levels and an empty list all count as destroyed.
	/// </summary>
	public bool CoverDestroyed()
	{
		foreach (AIDestructionBehaviour cover in this.Covers)
		{
			if (cover != null)
			{
				if (cover.Destructions.Length > 0)
				{
					foreach (LevelOfDestruction levelOfDestruction in cover.Destructions)
					{
						if (!levelOfDestruction.IsDestroyed)
						{
							return false;
						}
					}
				}
			}
		}
		return true;
	}

	public VantagePoint LeftVantagePoint
	{
		get
		{
			// Id 0 has no left neighbour; otherwise the left neighbour is the point at id - 1.
			if (LevelRoot.CurrentBlocking == null || LevelRoot.CurrentBlocking.GetPointsController() == null || this.id == 0)
			{
				return null;
			}
			return LevelRoot.CurrentBlocking.GetPointsController().GetVantagePointByIdx(this.id - 1);
		}
	}

	public VantagePoint RightVantagePoint
	{
		get
		{
			if (LevelRoot.CurrentBlocking == null || LevelRoot.CurrentBlocking.GetPointsController() == null)
			{
				return null;
			}
			// No upper bound is checked here; that is left to GetVantagePointByIdx.
			return LevelRoot.CurrentBlocking.GetPointsController().GetVantagePointByIdx(this.id + 1);
		}
	}
}
