/// <summary>
/// The HUD's health bars over enemies: shown while something (a burn) hurts them over time; nothing is drawn.
/// </summary>
public class EnemiesHealthBars
{
	public void ShowEnemyHealthBar(HUD_Controller hud, AIBehaviour enemy)
	{
	}

	public void HideEnemyHealthBar(HUD_Controller hud, AIBehaviour enemy)
	{
	}
}
