/// <summary>
/// Which of the split scenes an object is saved in: as its kind decides, the art scene or the design
/// scene.
/// </summary>
public enum ForceSaveType
{
	Auto,
	Art,
	Design
}
