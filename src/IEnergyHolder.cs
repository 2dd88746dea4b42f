/// <summary>
/// A screen that shows energy costs; it hides them when energy is switched off.
/// </summary>
public interface IEnergyHolder
{
	void TurnOffEnergy();
}
