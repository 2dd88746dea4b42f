/*
 * Adds or removes the component that TreeUtils.GetComponentInParent finds for a dummy GameObject
 * in a list. A typed List<T> is changed directly, and a list known only as an object is changed
 * through its Contains, Add and Remove methods, found by name with reflection. A further method
 * collects the GameObjects behind a list of MonoBehaviours. The Try methods return true only when
 * the list changed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;

public class RefUtils{
  	public static bool TryRemoveGameplayRef(Type type, GameObject dummy, System.Object list)
	{
		// Unity's bool check is false for null or destroyed objects, so a missing dummy returns
		// false at once.
		if (!dummy)
		    return false;
		
		Component item = TreeUtils.GetComponentInParent(type, dummy);
		if (item && list!=null)
		{
			MethodInfo contains = list.GetType().GetMethod("Contains");
			if ((bool)contains.Invoke(list, new object[]{item}))
			{
				MethodInfo remove = list.GetType().GetMethod("Remove");
				remove.Invoke(list, new object[]{item});
				return true;
			}
		}
		return false;
	}
	
	public static bool TryAddGameplayRef(Type type, GameObject dummy, System.Object list)
	{
		if (!dummy)
		    return false;
		
		Component item = TreeUtils.GetComponentInParent(type, dummy);
		if (item && list!=null)
		{
			MethodInfo contains = list.GetType().GetMethod("Contains");
			// Checking Contains first keeps the item from being added twice, so a repeat call
			// returns false.
			if (!(bool)contains.Invoke(list, new object[]{item}))
			{
				MethodInfo add = list.GetType().GetMethod("Add");
				add.Invoke(list, new object[]{item});
				return true;
			}
		}
		return false;
	}
	
	public static bool TryRemoveGameplayRef<T>(GameObject dummy, List<T> list) where T:MonoBehaviour
	{
		if (!dummy)
		    return false;
		T item = TreeUtils.GetComponentInParent<T>(dummy);
		if (item && (list!=null) && list.Contains(item))
		{
			list.Remove(item);
			return true;
		}
		return false;
	}
	
	public static bool TryAddGameplayRef<T>(GameObject dummy, List<T> list) where T:MonoBehaviour
	{
		if (!dummy)
		    return false;
		
		T item = TreeUtils.GetComponentInParent<T>(dummy);
		if (item && (list!=null) && !list.Contains(item))
		{
			list.Add(item);
			return true;
		}
		return false;
	}
	
	public static List<GameObject> GetGameObjectsFromList(System.Object list)
	{
		List<GameObject> arr = new List<GameObject>();
		MethodInfo getEnumerator = list.GetType().GetMethod("GetEnumerator");
		var enumerator = (IEnumerator)getEnumerator.Invoke(list, new object[]{});
		while (enumerator.MoveNext())
		{
			// Elements must be MonoBehaviours or the cast throws; null or destroyed ones fail the
			// check below and are skipped.
			var current = (MonoBehaviour)enumerator.Current;
			if (current && current.gameObject!=null)
				arr.Add(current.gameObject);
		}
		return arr;
	}
}
