using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The HUD's health bars over enemies: shown while something (a burn) hurts them over time. A bar is a
/// sprite under the HUD whose fill is the enemy's health over its maximum health.
/// </summary>
public class EnemiesHealthBars
{
	private readonly Dictionary<AIBehaviour, UISprite> _bars = new Dictionary<AIBehaviour, UISprite>();

	public void ShowEnemyHealthBar(HUD_Controller hud, AIBehaviour enemy)
	{
		UISprite bar;
		if (!_bars.TryGetValue(enemy, out bar))
		{
			bar = TreeUtils.AddGameObjectWithComponent<UISprite>("EnemyHealthBar", hud.gameObject);
			_bars.Add(enemy, bar);
		}
		bar.fillAmount = enemy.HealthPercentage;
	}

	public void HideEnemyHealthBar(HUD_Controller hud, AIBehaviour enemy)
	{
		UISprite bar;
		if (_bars.TryGetValue(enemy, out bar))
		{
			_bars.Remove(enemy);
			Object.Destroy(bar.gameObject);
		}
	}
}
