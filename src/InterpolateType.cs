/// <summary>
/// How the camera travels to a new binding.
/// </summary>
public enum InterpolateType
{
	LineMove
}
