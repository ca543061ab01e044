/*
 * Small helpers for growing an array by one, shuffling or popping lists, and converting between
 * UTF-8 bytes, JSON text and objects through JsonUtility.
 */
using System.Collections.Generic;

public static class Extensions
{
	#region Array

	/// <summary>
	/// Returns a new array one element longer with item at the end and leaves the input unchanged.
	/// A null array yields a one-element array.
	/// </summary>
	public static T[] Append<T>(this T[] array, T item)
	{
		if (array == null)
		{
			return new T[] { item };
        }

		T[] output = new T[array.Length + 1];
        array.CopyTo(output, 0);
        output[array.Length] = item;
        return output;
    }

    #endregion

    #region List

    /// <summary>
    /// Fisher-Yates in place, drawing with UnityEngine.Random, so Random.InitState repeats the order.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            // Range's int upper bound is exclusive, so j covers 0..i and an element may stay where
            // it is. With three items, i=2 draws from 0..2 and i=1 draws from 0..1.
            int j = UnityEngine.Random.Range(0, i + 1);
            (list[i], list[j]) = (list[j], list[i]);
        }
    }

    /// <summary>
    /// Removes and returns element 0; an empty list throws.
    /// </summary>
    public static T PopFirstItem<T>(this List<T> list)
    {
        T item = list[0];
        list.RemoveAt(0);
        return item;
    }

    #endregion

    #region Conversions

    public static string ToJson(this byte[] bytes) => System.Text.Encoding.UTF8.GetString(bytes);
    
    public static byte[] ToBytes(this string json) => System.Text.Encoding.UTF8.GetBytes(json);

    public static string ToJson(this ralriro.belterio.DTOs.IDTO dto) => UnityEngine.JsonUtility.ToJson(dto);

    public static byte[] ToBytes(this ralriro.belterio.DTOs.IDTO dto) => System.Text.Encoding.UTF8.GetBytes(dto.ToJson());

    /// <summary>
    /// Decodes the bytes as UTF-8 and parses that text into T with JsonUtility.
    /// </summary>
    public static T ToObject<T>(this byte[] bytes) => UnityEngine.JsonUtility.FromJson<T>(bytes.ToJson());

    #endregion
}
