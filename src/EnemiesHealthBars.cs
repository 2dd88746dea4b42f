using System.Collections.Generic;

/// <summary>
/// The HUD's health bars over enemies: shown while something (a burn) hurts them over time.
/// </summary>
public class EnemiesHealthBars
{
	private readonly List<AIBehaviour> _shown = new List<AIBehaviour>();

	public bool IsShown(AIBehaviour enemy)
	{
		return _shown.Contains(enemy);
	}

	public void ShowEnemyHealthBar(HUD_Controller hud, AIBehaviour enemy)
	{
		if (!_shown.Contains(enemy))
		{
			_shown.Add(enemy);
		}
	}

	public void HideEnemyHealthBar(HUD_Controller hud, AIBehaviour enemy)
	{
		_shown.Remove(enemy);
	}
}
