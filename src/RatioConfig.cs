/*
 * Picks the column of a CSV table whose aspect ratio is closest to the current screen, and keeps
 * each row's value from that column by key. The first row is read and set aside, the second holds
 * ratios from its second cell on, and every later row is a key followed by one value per ratio.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class RatioConfig
{
	private Dictionary<string, string> data = new Dictionary<string, string>();

	public float ratio { get; private set; }

	public float deviceRatio { get; private set; }

	public RatioConfig(byte[] csv)
	{
		deviceRatio = (float)Screen.width / Screen.height;

        float minDifference = float.MaxValue;
		int index = -1;
		ByteReader byteReader = new ByteReader(csv);
		BetterList<string> keyString = byteReader.ReadCSV();
		BetterList<string> ratios = byteReader.ReadCSV();
		// Example: a 1920x1080 screen gives 1.778; with ratios 1.333 and 1.778, the second column
		// wins. Because the comparison is strict, the earlier column wins a tie.
		for (int i = 1; i < ratios.size; i++)
		{
            if (Mathf.Abs(deviceRatio - float.Parse(ratios[i], CultureInfo.InvariantCulture)) < minDifference)
			{
                minDifference = Mathf.Abs(deviceRatio - float.Parse(ratios[i], CultureInfo.InvariantCulture));
				index = i;
				ratio = float.Parse(ratios[i], CultureInfo.InvariantCulture);
			}
		}
		while (true)
		{
			var buffer = byteReader.ReadCSV();
			if (buffer == null || buffer.size == 0)
				break;
			if (string.IsNullOrEmpty(buffer[0])) continue;
			// Rows with an empty key are skipped, and a repeated key makes Dictionary.Add throw
			// ArgumentException.
			data.Add(buffer[0], buffer[index]);
		}
	}
		
	public string Get(string key)
	{
		return data[key];
	}

	public T Get<T>(string key)
	{
		return (T)System.Convert.ChangeType(data[key], typeof(T), CultureInfo.InvariantCulture);
	}
}
