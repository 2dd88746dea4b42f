/// <summary>
/// Called when an awaited animation of a unit's model ends.
/// </summary>
public delegate void AIAnimationEndedDelegate();
