/*
 * Abstract base for item plates. Subclasses must implement Init and may override the empty
 * numbering and animation hooks. Plate size comes from a BoxCollider that Awake fetches or adds.
 */
using System;
using UnityEngine;

/// <summary>
/// Интерфейс для любой плашки на складе и в магазине
/// </summary>
public abstract class BaseShopItemPlate : NUIElement
{
	public Action<BaseShopItem> onClick;
	
	protected BoxCollider	_collider;

	protected BaseShopItemPlate()
	{
	}

    public abstract void Init(BaseShopItem item);

	public virtual void SetNumber(int number)
	{

	}

	public virtual void PlayAppearAnimation(float delay)
	{

	}
	
	public virtual void StopAllAnimations()
	{

	}

	public virtual float GetWidth()
	{
		// Awake must have run first, since it is the only place _collider is set.
		return _collider.size.x;
	}

	public virtual float GetHeight()
	{
		return _collider.size.y;
	}
	
	protected virtual void Awake()
	{
		_collider = Util.GetOrAddComponent<BoxCollider>(gameObject);
	}
}
