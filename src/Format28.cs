/*
 * Reads the lists the "28" room server packs into one string value: an array is "a,b,c" (indexed
 * by client ID), a dictionary is "key:a,b;key:" where an empty list reads as null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public static class Format28
{
	public static T[] ToArray<T>(string data)
	{
		if (string.IsNullOrEmpty(data))
			return new T[0];
		string[] parts = data.Split(',');
		T[] result = new T[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			result[i] = (T)Convert.ChangeType(parts[i], typeof(T), CultureInfo.InvariantCulture);
		return result;
	}

	public static Dictionary<TKey, TValue[]> GetArrayDictionary<TKey, TValue>(string data)
	{
		Dictionary<TKey, TValue[]> result = new Dictionary<TKey, TValue[]>();
		if (string.IsNullOrEmpty(data))
			return result;
		foreach (string entry in data.Split(';'))
		{
			int colon = entry.IndexOf(':');
			TKey key = (TKey)Convert.ChangeType(entry.Substring(0, colon), typeof(TKey), CultureInfo.InvariantCulture);
			string values = entry.Substring(colon + 1);
			result[key] = values.Length == 0 ? null : ToArray<TValue>(values);
		}
		return result;
	}
}
