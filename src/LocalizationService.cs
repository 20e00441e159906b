/*
 * Looks up UI text in a tab-separated table loaded once, on first use, from data/Localization.txt
 * under streaming assets. The header row lists languages from its second cell on, and each later
 * row is a key followed by its texts in that column order.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LocalizationService : MonoSingleton<LocalizationService>
{
    private List<string> languages;
    private Dictionary<string, string[]> texts;
    private string localization;

    public string Localization
    {
        get
        {
            Load();
            return localization;
        }
        set
        {
            // Loading first stops a later first load from replacing the chosen language with the
            // default.
            Load();
            localization = value;
            Debug.Log("Localization: " + value);
        }
    }

    public string GetTextByKey(string key)
    {
        Load();
        string[] row;
        if (key == null || !texts.TryGetValue(key, out row))
        {
            Debug.LogWarning("Localization: no text for key " + key);
            return key;
        }
        // An empty or missing cell falls back to English, then to the key. For example, with
        // header "Key English French" and row "hello Hello", French gives column 2, which is past
        // the row's end, so "Hello" is returned.
        string text = TextIn(row, localization);
        if (string.IsNullOrEmpty(text))
            text = TextIn(row, "English");
        return string.IsNullOrEmpty(text) ? key : text;
    }

    private string TextIn(string[] row, string language)
    {
        int column = languages.IndexOf(language) + 1;
        return column > 0 && column < row.Length ? row[column] : null;
    }

    private void Load()
    {
        if (texts != null)
            return;
        languages = new List<string>();
        texts = new Dictionary<string, string[]>();
        string path = Path.Combine(Application.streamingAssetsPath, "data", "Localization.txt");
        if (File.Exists(path))
        {
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] row = lines[i].TrimEnd('\r').Split('\t');
                if (i == 0)
                {
                    for (int c = 1; c < row.Length; c++)
                        languages.Add(row[c]);
                }
                else if (row[0].Length > 0)
                {
                    // A repeated key keeps its last row.
                    texts[row[0]] = row;
                }
            }
        }
        else
        {
            Debug.LogError("Localization: file not found " + path);
        }
        string system = Application.systemLanguage.ToString();
        // The system language is used only when the header lists it; otherwise English is used.
        localization = languages.Contains(system) ? system : "English";
    }
}
