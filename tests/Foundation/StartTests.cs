/*
 * Runs the host program on a temporary save folder with scripted console input. Checks its printed
 * output and the global state it leaves behind.
 */
using System;
using System.IO;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void HostBootsOpensTheSaveAndQuits()
	{
		// A link inside the save folder points at the data path, and the environment variable
		// makes the host use it, so the printed data folder is that link.
		string data = Path.Combine(SaveFolder, "GameData");
		Directory.CreateSymbolicLink(data, UnityEngine.Application.dataPath);
		Environment.SetEnvironmentVariable(UnityEngine.Application.DataPathVariable, data);
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// The script runs two frames, dumps and quits; the original output is restored in finally
		// even if Main throws.
		Console.SetIn(new StringReader("frames 2\ndump\nquit\n"));
		int code;
		try
		{
			code = Program.Main(new[] { SaveFolder });
		}
		finally
		{
			Console.SetOut(console);
		}

		Assert.Equal(0, code);
		Assert.Contains("Data folder: " + data, output.ToString());
		// The fresh folder holds no save, so loading fails with FileNotFoundException.
		Assert.Contains("SaveLoadFail save (FileNotFoundException)", output.ToString());
		Assert.Contains("MainSingleton [MainSingleton", output.ToString());
		Assert.EndsWith("Bye" + Environment.NewLine, output.ToString());
		Assert.True(StorageManagerCached.LoadWasFailed);
		Assert.True(MainSingleton.Exists);
		Assert.NotNull(PlayerHelper.Config);
	}
}
