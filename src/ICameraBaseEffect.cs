using UnityEngine;

/// <summary>
/// An effect on the mission camera (a shake, a recoil kick): an offset and a rotation added to it
/// while it plays.
/// </summary>
public interface ICameraBaseEffect
{
	GameObject GetGameObject();

	MonoBehaviour GetMonoBehaviour();

	void SetEffectEnable(bool enable);

	bool IsPlaying();

	bool IgnoreDisabled();

	Vector3 GetTransfomOffset();

	Quaternion GetTransfomRotation();
}
