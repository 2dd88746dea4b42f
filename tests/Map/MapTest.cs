using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Tests that start on the map scene, built as the host builds it.
/// </summary>
public abstract class MapTest : GameTest
{
	protected static void BootMap()
	{
		Boot();
		BuildMap();
	}

	/// <summary>
	/// The map scene, built as the host builds it, on the home screen.
	/// </summary>
	protected static void BuildMap()
	{
		MapFlowScript.SetViewToGoOnStart(MapFlowScript.TypeView.Store);
		Program.BuildScene(Loading.MAP_SCENE);
		Engine.RunFor(0.5f);
	}

	protected static MissionsScreen OpenMissions()
	{
		MapFlowScript.GoToView(MapFlowScript.TypeView.Map);
		Engine.RunFrame(1f / 30f);
		return (MissionsScreen)MainSingleton.NUI.screen;
	}

	protected static T Find<T>(Component root, string path) where T : class
	{
		return Util.FindComponentInChilds<T>(root.transform, path);
	}

	protected static string Text(Component root, string path)
	{
		return Find<UILabel>(root, path).text;
	}

	protected static void Tap(Component root, string path)
	{
		UICamera.Tap(root.transform.Find(path).gameObject);
	}

	/// <summary>
	/// Runs the action with the console captured; returns what was written.
	/// </summary>
	protected static string Console(Action action)
	{
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			System.Console.SetOut(console);
		}
		return output.ToString();
	}
}
