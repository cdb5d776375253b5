/*
 * Joins arrays in order into one new array, leaving the inputs unchanged.
 */
using UnityEngine;

public static class ExtensionMethods {
    public static T[] Concat<T>(this T[] first, params T[][] arrays)
    {
        int totalSize = first.Length;
        foreach (T[] arr in arrays) {
            totalSize += arr.Length;
        }
        T[] result = new T[totalSize];
        // Reused as the write offset: for first [1,2] followed by [3] and [4,5], copies land at 0,
        // 2 and 3.
        totalSize = first.Length;
        System.Array.Copy(first, 0, result, 0, first.Length);
        foreach (T[] arr in arrays) {
            System.Array.Copy(arr, 0, result, totalSize, arr.Length);
            totalSize += arr.Length;
        }
        return result;
    }
}
