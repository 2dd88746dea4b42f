using UnityEngine;

/// <summary>
/// Shared constants: the currencies' colours (1 soft, 2 hard, 3 gems), the result colours and time units.
/// </summary>
public static class Const
{
	public static readonly Color CURRENCY_1_COLOR = new Color(0.5f, 0.9f, 0.3f);
	public static readonly Color CURRENCY_2_COLOR = new Color(1f, 0.8f, 0f);
	public static readonly Color CURRENCY_3_COLOR = new Color(0.4f, 0.7f, 1f);

	/// <summary>The glow of a won and of a lost mission's result.</summary>
	public static readonly Color WIN_COLOR = new Color(1f, 0.85f, 0.3f);
	public static readonly Color LOOSE_COLOR = new Color(0.8f, 0.2f, 0.15f);

	public const int SECONDS_PER_MINUTE = 60;
	public const int MINUTES_PER_HOUR = 60;
}
