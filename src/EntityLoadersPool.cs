using System;

/// <summary>
/// Loads entities' asset packs and reports each one loaded through onSuccess.
/// </summary>
public class EntityLoadersPool
{
	public Action<EntityLoader> onSuccess = delegate { };

	/// <summary>
	/// The packs are on this machine, so the entity is reported loaded at once.
	/// </summary>
	public void StartOperation(string entityId, object data)
	{
		onSuccess(new EntityLoader(entityId, data));
	}

	/// <summary>
	/// Stops reporting to handler and drops the pool.
	/// </summary>
	public static void UnHandle(ref EntityLoadersPool pool, Action<EntityLoader> handler)
	{
		if (pool != null)
		{
			pool.onSuccess -= handler;
			pool = null;
		}
	}
}
