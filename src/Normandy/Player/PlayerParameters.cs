namespace Normandy.Player
{
	/// <summary>
	/// How the player aims: degrees turned for each pixel dragged, and how fast the body turns after
	/// the aim, in degrees a second.
	/// </summary>
	[System.Serializable]
	public class AimingParameters
	{
		public float Sensitivity = 0.1f;
		public float TurnSpeed = 360f;
	}

	/// <summary>
	/// Seconds after the start of the win animation at which its muzzle flashes fire.
	/// </summary>
	[System.Serializable]
	public class MuzzleFlashTimes
	{
		public float[] SeconsAfterStart = new float[0];
	}

	/// <summary>
	/// The player's camera places (dummies under the player) for each pose and action, aiming, and
	/// the win animation's flashes.
	/// </summary>
	[System.Serializable]
	public class PlayerParameters
	{
		public CameraRoot.CameraParameters NormalCameraBinding = new CameraRoot.CameraParameters();
		public CameraRoot.CameraParameters CoverCameraBinding = new CameraRoot.CameraParameters();
		public CameraRoot.CameraParameters ScopeCameraBinding = new CameraRoot.CameraParameters();
		public CameraRoot.CameraParameters ChangeVPCameraBinding = new CameraRoot.CameraParameters();
		public CameraRoot.CameraParameters TankChangeVPCameraBinding = new CameraRoot.CameraParameters();
		public CameraRoot.CameraParameters FinishedLevelCameraBinding = new CameraRoot.CameraParameters();
		public AimingParameters AimingParameters = new AimingParameters();
		public MuzzleFlashTimes WinAnimationMuzzleFlashes = new MuzzleFlashTimes();

		public CameraRoot.CameraParameters CameraBindForFinishedLevel()
		{
			return FinishedLevelCameraBinding;
		}

		/// <summary>
		/// The scope's place, the cover's where the point has cover, else the normal one.
		/// </summary>
		public CameraRoot.CameraParameters CameraBindForCurrentPoseAndCoverType(EPose pose, VantagePoint.CoverTypeEnum coverType)
		{
			if (pose == EPose.SCOPE)
			{
				return ScopeCameraBinding;
			}
			return pose == EPose.COVER && coverType != VantagePoint.CoverTypeEnum.CoverNone ? CoverCameraBinding : NormalCameraBinding;
		}
	}
}
