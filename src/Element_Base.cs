using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The base of a mission script tree's actions and conditions. Its externals are fields that take
/// their value from an external variable: UseExternals writes each bound variable's value into its
/// field.
/// </summary>
public class Element_Base : MonoBehaviour, IRefTarget
{
	[Serializable]
	public class ExternalData
	{
		/// <summary>
		/// A standard external gets its variable when the element is created.
		/// </summary>
		public bool standart;
		public string xlsId;
		public string defaultValue;
		/// <summary>
		/// The element's field that takes the value.
		/// </summary>
		public string field;
	}

	[Serializable]
	public class External
	{
		public ExternalData externalData;
		public bool visible;
		public ExternalVariable externalVar;
		/// <summary>
		/// After the tree is flattened: the variable's index in the creator's list, or -1.
		/// </summary>
		public int screenplayExternalVar = -1;
	}

	public SceneGameplayTreeCreator creator;
	public List<External> externals = new List<External>();
	protected bool _visible = true;

	public static string GetName()
	{
		return "Element";
	}

	public static string GetIcon()
	{
		return null;
	}

	/// <summary>
	/// Called once the element is created under its creator: the standard externals get their
	/// variables.
	/// </summary>
	public virtual void OnCreate()
	{
		creator = TreeUtils.GetComponentInParent<SceneGameplayTreeCreator>(gameObject);
		RefsGameplayTreeCreator refsCreator = creator as RefsGameplayTreeCreator;
		if (refsCreator != null)
		{
			externals.ForEach(e => refsCreator.TryAddStandartExternal(e, this, true));
		}
	}

	/// <summary>
	/// Removes the variables bound to this element's externals.
	/// </summary>
	public void DestroyExternals()
	{
		foreach (External external in externals)
		{
			if (external.externalVar != null)
			{
				DestroyImmediate(external.externalVar.gameObject);
				external.externalVar = null;
			}
		}
	}

	public void UseExternals()
	{
		RefsGameplayTreeCreator refsCreator = creator as RefsGameplayTreeCreator;
		foreach (External external in externals)
		{
			string value = external.externalVar != null ? external.externalVar.value
				: refsCreator != null && external.screenplayExternalVar >= 0 ? refsCreator._screenplayExternalVariables[external.screenplayExternalVar].value : null;
			FieldInfo field = external.externalData == null || value == null ? null : GetType().GetField(external.externalData.field ?? string.Empty);
			if (field != null)
			{
				field.SetValue(this, System.Convert.ChangeType(value, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
			}
		}
	}

	/// <summary>
	/// Places the variable's ref beside this element, a frame later (after the refs are laid out).
	/// </summary>
	public IEnumerator OrderStandartExternal(ExternalVariable variable)
	{
		yield return null;
		if (variable)
		{
			variable.transform.position = transform.position + Vector3.forward * 2f * (externals.FindIndex(e => e.externalVar == variable) + 1);
		}
	}

	public virtual void Init()
	{
	}

	public virtual List<GameObject> GetAllDummies()
	{
		return null;
	}

	public virtual bool TryAddDummyRef(GameObject dummy)
	{
		return false;
	}
}
