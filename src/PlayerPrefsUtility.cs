/*
 * Stores arrays and lists of ints, floats and strings in PlayerPrefs, one key per element plus a
 * size key, and reads them back. Element n goes under the key followed by n and the count under
 * key + "_size"; 2D int arrays use key_i_j with _sizeX and _sizeY. Save methods flush with
 * PlayerPrefs.Save, while load methods fill a collection the caller supplies.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

public class PlayerPrefsUtility : MonoBehaviour
{
    public static void SaveArrayInt(int[] arr, string key)
    {
        int index = 0;
        foreach (int i in arr)
        {
            PlayerPrefs.SetInt(key + index, i);
            index++;
        }
        // The size is written after the elements, and a load reads only up to it, so leftovers
        // from a longer earlier save are ignored.
        PlayerPrefs.SetInt(key + "_size", arr.Length);
        PlayerPrefs.Save();
    }
    public static void LoadsArrayInt(int[] arr, string key)
    {
        // With no size key the default of -1 skips the loop and leaves arr untouched; arr must
        // hold at least the stored size or indexing throws.
        int arrSize = PlayerPrefs.GetInt(key + "_size", -1);
        for (int i = 0; i < arrSize; i++)
        {
            // A missing element reads as -1.
            arr[i] = PlayerPrefs.GetInt(key + i, -1);
        }
    }
    public static void SaveArrayFloat(float[] arr, string key)
    {
        int index = 0;
        foreach (float i in arr)
        {
            PlayerPrefs.SetFloat(key + index, i);
            index++;
        }
        PlayerPrefs.SetInt(key + "_size", arr.Length);
        PlayerPrefs.Save();
    }
    public static void LoadsArrayFloat(float[] arr, string key)
    {
        int arrSize = PlayerPrefs.GetInt(key + "_size", -1);
        for (int i = 0; i < arrSize; i++)
        {
            // A missing element reads as -1f.
            arr[i] = PlayerPrefs.GetFloat(key + i, -1);
        }
    }
    public static void SaveArrayString(string[] arr, string key)
    {
        int index = 0;
        foreach (string i in arr)
        {
            PlayerPrefs.SetString(key + index, i);
            index++;
        }
        PlayerPrefs.SetInt(key + "_size", arr.Length);
        PlayerPrefs.Save();
    }
    public static void LoadsArrayString(string[] arr, string key)
    {
        int arrSize = PlayerPrefs.GetInt(key + "_size", -1);
        for (int i = 0; i < arrSize; i++)
        {
            // A missing element reads as "err".
            arr[i] = PlayerPrefs.GetString(key + i, "err");
        }
    }
    public static void SaveListInt(List<int> list, string key)
    {
        int index = 0;
        foreach (int i in list)
        {
            PlayerPrefs.SetInt(key + index, i);
            index++;
        }
        PlayerPrefs.SetInt(key + "_size", list.Count);
        PlayerPrefs.Save();
    }
    public static void LoadsListInt(List<int> list, string key)
    {
        // Lists are cleared first, so a load with no stored size leaves the list empty rather than
        // unchanged.
        list.Clear();
        int arrSize = PlayerPrefs.GetInt(key + "_size", -1);
        for (int i = 0; i < arrSize; i++)
        {
            list.Add(PlayerPrefs.GetInt(key + i, -1));
        }
    }
    public static void SaveListFloat(List<float> list, string key)
    {
        int index = 0;
        foreach (float i in list)
        {
            PlayerPrefs.SetFloat(key + index, i);
            index++;
        }
        PlayerPrefs.SetInt(key + "_size", list.Count);
        PlayerPrefs.Save();
    }
    public static void LoadsListFloat(List<float> list, string key)
    {
        list.Clear();
        int arrSize = PlayerPrefs.GetInt(key + "_size", -1);
        for (int i = 0; i < arrSize; i++)
        {
            list.Add(PlayerPrefs.GetFloat(key + i, -1));
        }
    }
    public static void SaveListString(List<string> list, string key)
    {
        int index = 0;
        foreach (string i in list)
        {
            PlayerPrefs.SetString(key + index, i);
            index++;
        }
        PlayerPrefs.SetInt(key + "_size", list.Count);
        PlayerPrefs.Save();
    }
    public static void LoadsListString(List<string> list, string key)
    {
        list.Clear();
        int arrSize = PlayerPrefs.GetInt(key + "_size", -1);
        for (int i = 0; i < arrSize; i++)
        {
            list.Add(PlayerPrefs.GetString(key + i, "err"));
        }
    }

    public static void SaveArray2Int(int[,] arr, string key)
    {
        int arrLength0 = arr.GetLength(0);
        int arrLength1 = arr.GetLength(1);
        for (int i = 0; i < arrLength0; i++)
        {
            for (int j = 0; j < arrLength1; j++)
            {
                // For key "m", cell (1, 2) is stored under "m_1_2".
                PlayerPrefs.SetInt(key + "_" + i + "_" + j, arr[i, j]);
            }
        }
        PlayerPrefs.SetInt(key + "_sizeX", arrLength0);
        PlayerPrefs.SetInt(key + "_sizeY", arrLength1);
        PlayerPrefs.Save();
    }
    public static void LoadsArray2Int(int[,] arr, string key)
    {
        // Both sizes default to -1, so nothing is read unless both were saved; arr must be at
        // least sizeX by sizeY.
        int arrLength0 = PlayerPrefs.GetInt(key + "_sizeX", -1);
        int arrLength1 = PlayerPrefs.GetInt(key + "_sizeY", -1);
        for (int i = 0; i < arrLength0; i++)
        {
            for (int j = 0; j < arrLength1; j++)
            {
                arr[i, j] = PlayerPrefs.GetInt(key + "_" + i + "_" + j, -1);
            }
        }
    }
}
