/// <summary>
/// A named logger, one per logger type.
/// </summary>
public class LoggerSingleton<T> where T : LoggerSingleton<T>, new()
{
	public string loggerName
	{
		get; private set;
	}

	protected void SetLoggerName(string name)
	{
		loggerName = name;
	}
}
