using System;
using System.Collections.Generic;
using UnityEngine;

public class CSVReader : Immortal<CSVReader>
{
    /// <summary>
    /// Reads the CSV at a Resources path. The header row gives the keys, and callback gets one
    /// dictionary per row, with empty cells as "", or null when there is no such file.
    /// </summary>
    public void ReadNew(string path, Action<List<Dictionary<string, object>>> callback)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            callback(null);
            return;
        }

        string[] lines = asset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        string[] header = lines[0].Split(',');
        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split(',');
            Dictionary<string, object> row = new Dictionary<string, object>();
            for (int j = 0; j < header.Length; j++)
            {
                row[header[j]] = cells[j];
            }
            rows.Add(row);
        }
        callback(rows);
    }
}
