using System;

/// <summary>
/// A blocking as a level holds one: its name, weapon, vantage points and its win rule.
/// </summary>
public class TestBlocking : IBlocking
{
	public string Name = "Bunker";
	public BlockingParameters Parameters = new BlockingParameters();
	public BlockingPointsController Points;
	public Func<AIBehaviour, bool> WinsWith = unit => false;

	public AIHivemind Hivemind
	{
		get { return null; }
	}

	public string GetDebugName()
	{
		return Name;
	}

	public BlockingParameters GetParameters()
	{
		return Parameters;
	}

	public BlockingPointsController GetPointsController()
	{
		return Points;
	}

	public bool WillWinBlocking(AIBehaviour unit)
	{
		return WinsWith(unit);
	}
}
