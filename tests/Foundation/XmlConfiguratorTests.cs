/*
 * Checks that an XMLConfigurator fills a sibling component's fields when its object becomes
 * active. Booleans come from attributes named component-dot-field, and a Vector2 comes from a
 * child element named the same way, in an XML file written under a temporary data folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class XmlConfiguratorTests : GameTest
{
	[Fact]
	public void AComponentTakesAFieldFromAnAttributeAndAnotherFromAChildElement()
	{
		string data = Path.Combine(SaveFolder, "Assets");
		Directory.CreateDirectory(Path.Combine(data, "Resources", "Cfg"));
		File.WriteAllText(Path.Combine(data, "Resources", "Cfg", "units.xml"),
			"<root><tank UIAnchorCustom.runOnlyOnce=\"true\" UIAnchorCustom.halfPixelOffset=\"false\" Other=\"x\">" +
			"<UIAnchorCustom.offset><x>5</x><y>-6</y></UIAnchorCustom.offset></tank></root>");
		Environment.SetEnvironmentVariable(Application.DataPathVariable, data);

		GameObject go = new GameObject("Tank");
		// The object stays inactive while both components are added, so the configurator's path is
		// set before activation wakes it.
		go.SetActive(false);
		UIAnchorCustom target = go.AddComponent<UIAnchorCustom>();
		go.AddComponent<XMLConfigurator>().XMLConfigPath = "Cfg/units.xml/root/tank";
		go.SetActive(true);

		Assert.True(target.runOnlyOnce);
		Assert.False(target.halfPixelOffset);
		Assert.Equal(new Vector2(5f, -6f), target.offset);
	}
}
