using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Reads a bullet table from StreamingAssets: one row a bullet id, columns split by '|', lines
/// starting with '#' skipped.
/// </summary>
public static class BulletTable
{
    public static Dictionary<int, string[]> Load(string fileName)
    {
        Dictionary<int, string[]> rows = new Dictionary<int, string[]>();
        foreach (string line in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, fileName)))
        {
            if (line.Trim().Length == 0 || line.StartsWith("#"))
                continue;
            string[] columns = line.Split('|');
            rows[int.Parse(columns[0])] = columns;
        }
        return rows;
    }

    public static float Float(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A bullets column: one "a,b,c..." entry a bullet, entries split by ';'.
    /// </summary>
    public static float[][] Bullets(string column)
    {
        string[] entries = column.Split(';');
        float[][] values = new float[entries.Length][];
        for (int i = 0; i < entries.Length; i++)
        {
            values[i] = System.Array.ConvertAll(entries[i].Split(','), Float);
        }
        return values;
    }
}
