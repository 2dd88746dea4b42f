using UnityEngine;

/// <summary>
/// Shared constants: the currencies' colours (1 soft, 2 hard, 3 gems), the result colours, the layers
/// and time units.
/// </summary>
public static class Const
{
	public static readonly Color CURRENCY_1_COLOR = new Color(0.5f, 0.9f, 0.3f);
	public static readonly Color CURRENCY_2_COLOR = new Color(1f, 0.8f, 0f);
	public static readonly Color CURRENCY_3_COLOR = new Color(0.4f, 0.7f, 1f);

	/// <summary>The glow of a won and of a lost mission's result.</summary>
	public static readonly Color WIN_COLOR = new Color(1f, 0.85f, 0.3f);
	public static readonly Color LOOSE_COLOR = new Color(0.8f, 0.2f, 0.15f);

	/// <summary>The layers, by the names the project's settings give them.</summary>
	public static readonly int GroundLayer = LayerMask.NameToLayer("Ground");
	public static readonly int TerrainLayer = LayerMask.NameToLayer("Terrain");
	public static readonly int WaterLayer = LayerMask.NameToLayer("Water");
	public static readonly int PlayerLayer = LayerMask.NameToLayer("Player");
	public static readonly int AllyLayer = LayerMask.NameToLayer("Ally");
	public static readonly int EnemyLayer = LayerMask.NameToLayer("Enemy");
	public static readonly int EnemyTankLayer = LayerMask.NameToLayer("EnemyTank");
	public static readonly int TaggingLayer = LayerMask.NameToLayer("Tagging");
	public static readonly int DestructibleObjectLayer = LayerMask.NameToLayer("DestructibleObject");

	public const int SECONDS_PER_MINUTE = 60;
	public const int MINUTES_PER_HOUR = 60;
}
