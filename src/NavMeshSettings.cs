/*
 * Stores named float settings as a serialized list with one entry per name. ValueChanged updates
 * the first entry with a matching name or appends a new one, creating the list on first use. E.g.
 * ("radius", 0.5) followed by ("radius", 0.6) leaves one entry holding 0.6.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NavMeshSettings : MonoBehaviour
{
	[Serializable]
	public class Prop
	{
		public string name;

		public float value;

		public void SetValue(string newName, float newValue)
		{
			this.name = newName;
			this.value = newValue;
		}
	}

	public List<NavMeshSettings.Prop> Props;

	public void ValueChanged(string propName, float propValue)
	{
		if (this.Props == null)
		{
			this.Props = new List<NavMeshSettings.Prop>();
		}
		for (int i = 0; i < this.Props.Count; i++)
		{
			if (this.Props[i].name == propName)
			{
				this.Props[i].SetValue(propName, propValue);
				return;
			}
		}
		NavMeshSettings.Prop prop = new NavMeshSettings.Prop();
		prop.SetValue(propName, propValue);
		this.Props.Add(prop);
	}
}
