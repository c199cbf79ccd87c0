using System.Collections.Generic;

/// <summary>One row of Localization's tables: its key and the text in each language.</summary>
public class LocalizationData
{
    public string key;
    public Dictionary<string, string> data = new Dictionary<string, string>();
}
