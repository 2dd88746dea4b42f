using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Finds the UI animations and NGUI tweeners on objects.
/// </summary>
public static class UIAnimationUtil
{
	/// <summary>
	/// The animations on the object itself that have the id.
	/// </summary>
	public static void GetAllUIAnimationsById(Component target, string id, Action<UIAnimation> action)
	{
		foreach (UIAnimation animation in target.GetComponents<UIAnimation>().Where(a => a.id == id))
		{
			action(animation);
		}
	}

	/// <summary>
	/// The animations under the object (not on it) that have the id; an empty id takes them all.
	/// </summary>
	public static void GetAllUIAnimationsByIdInChildren(Component target, string id, Action<UIAnimation> action)
	{
		foreach (UIAnimation animation in target.GetComponentsInChildren<UIAnimation>(true))
		{
			if (animation.gameObject != target.gameObject && (id.Length == 0 || animation.id == id))
			{
				action(animation);
			}
		}
	}

	public static void GetAllUIAnimations(UIWidget widget, Action<UIAnimation> action)
	{
		Array.ForEach(widget.GetComponents<UIAnimation>(), action);
	}

	public static void GetAllUITweeners(UIWidget widget, Action<UITweener> action)
	{
		Array.ForEach(widget.GetComponents<UITweener>(), action);
	}

	/// <summary>
	/// The first animation on the object that has the id, or null.
	/// </summary>
	public static UIAnimation GetUIAnimationsById(Component target, string id)
	{
		return target.GetComponents<UIAnimation>().FirstOrDefault(a => a.id == id);
	}
}
