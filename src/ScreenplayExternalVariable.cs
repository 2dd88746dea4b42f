/*
 * Holds an external variable's id and value; TryInitExternalVariable replaces the value from a
 * dictionary when the id is non-empty and present.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class ScreenplayExternalVariable : ScreenplayElement, IExternalVariable
{
    public string id;
    public string value;
    
    public string GetId()
    {
        return id;
    }
    
    public string GetValue()
    {
        return value;
    }
    
    public void TryInitExternalVariable(Dictionary<string, string> dictionary)
    {
        if (!string.IsNullOrEmpty(id) && dictionary.ContainsKey(id))
            value = dictionary[id];
    }
    
    public string GetText()
    {
        // Gives id=value, or only the id when value is empty.
        return id + (!string.IsNullOrEmpty(value) ? "=" + value : string.Empty);
    }
}
