using System.Collections.Generic;

/// <summary>
/// A named value that a mission's tree elements take from outside (a spreadsheet).
/// </summary>
public interface IExternalVariable
{
	string GetId();

	string GetValue();

	void TryInitExternalVariable(Dictionary<string, string> dictionary);

	string GetText();
}
