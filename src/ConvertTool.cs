using System;

/// <summary>
/// Converts between separated strings and arrays, such as "1|2|3" and { 1, 2, 3 }.
/// </summary>
public static class ConvertTool
{
    /// <summary>
    /// An empty or null string gives an empty array. Each part is converted with the current
    /// culture, so "1.5" needs a culture whose decimal separator is '.'.
    /// </summary>
    public static T[] StringToAnyTypeArray<T>(string str, char separator)
    {
        if (string.IsNullOrEmpty(str))
        {
            return new T[0];
        }
        string[] parts = str.Split(separator);
        T[] array = new T[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            array[i] = (T)Convert.ChangeType(parts[i], typeof(T));
        }
        return array;
    }

    public static string AnyTypeArrayToString<T>(T[] array, string separator)
    {
        return string.Join(separator, array);
    }

    /// <summary>
    /// Returns a new array one longer, with item at the end; the given array is left as it is.
    /// </summary>
    public static T[] AnyTypeArrayAddItem<T>(T[] array, T item)
    {
        T[] newArray = new T[array.Length + 1];
        Array.Copy(array, newArray, array.Length);
        newArray[array.Length] = item;
        return newArray;
    }
}
