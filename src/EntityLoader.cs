/// <summary>
/// The loading of an entity's asset packs, with the data the caller gave for it.
/// </summary>
public class EntityLoader
{
	private readonly object _data;

	public EntityLoader(string entityId, object data)
	{
		EntityId = entityId;
		_data = data;
	}

	public string EntityId
	{
		get; private set;
	}

	public T GetData<T>() where T : class
	{
		return _data as T;
	}
}
