/*
 * Base of the screenplay objects, linking each to its converting creator.
 */
using System;

[Serializable]
public class ScreenplayElement
{
	public SceneGameplayTreeCreator creator;
}
