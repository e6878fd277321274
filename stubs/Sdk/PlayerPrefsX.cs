// Stand-in for PlayerPrefsX (ArrayPrefs2 with the long extension, global namespace): values kept in PlayerPrefs
// as the plugin keeps them: long as the ints "<key>_lowBits"/"<key>_highBits", bool as an int 0/1, Color and
// int[] as a typed base64 byte string, string[] as base64 lengths + "|" + the joined strings.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefsX
{
    private enum ArrayType
    {
        Float,
        Int32,
        Bool,
        String,
        Vector2,
        Vector3,
        Quaternion,
        Color
    }

    public static void SetLong(string key, long value)
    {
        PlayerPrefs.SetInt(key + "_lowBits", (int)(value & uint.MaxValue));
        PlayerPrefs.SetInt(key + "_highBits", (int)(value >> 32));
    }

    public static long GetLong(string key, long defaultValue = 0)
    {
        int lowBits = PlayerPrefs.GetInt(key + "_lowBits", (int)(defaultValue & uint.MaxValue));
        int highBits = PlayerPrefs.GetInt(key + "_highBits", (int)(defaultValue >> 32));
        ulong value = (uint)highBits;
        value = value << 32;
        return (long)(value | (uint)lowBits);
    }

    public static bool SetBool(string name, bool value)
    {
        // The plugin wraps this write in a try/catch and returns false when PlayerPrefs throws.
        // This stub always returns true, and any exception from PlayerPrefs propagates to the
        // caller.
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }

    public static bool SetColor(string key, Color color)
    {
        return SetFloatArray(key, new float[] { color.r, color.g, color.b, color.a });
    }

    public static Color GetColor(string key)
    {
        float[] floats = GetFloatArray(key);
        if (floats.Length < 4)
        {
            return new Color(0.0f, 0.0f, 0.0f, 0.0f);
        }
        return new Color(floats[0], floats[1], floats[2], floats[3]);
    }

    public static bool SetIntArray(string key, int[] intArray)
    {
        byte[] bytes = new byte[4 * intArray.Length + 1];
        bytes[0] = (byte)ArrayType.Int32;
        for (int i = 0; i < intArray.Length; i++)
        {
            WriteLittleEndian(BitConverter.GetBytes(intArray[i]), bytes, 1 + 4 * i);
        }
        // The plugin returns false when this SetString throws. Here the exception propagates, and
        // a write that completes always returns true.
        PlayerPrefs.SetString(key, Convert.ToBase64String(bytes));
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        List<int> ints = new List<int>();
        byte[] bytes = ReadArray(key, ArrayType.Int32);
        for (int i = 0; bytes != null && 1 + 4 * i < bytes.Length; i++)
        {
            ints.Add(BitConverter.ToInt32(ReadLittleEndian(bytes, 1 + 4 * i), 0));
        }
        return ints.ToArray();
    }

    public static bool SetStringArray(string key, string[] stringArray)
    {
        byte[] bytes = new byte[stringArray.Length + 1];
        bytes[0] = (byte)ArrayType.String;
        for (int i = 0; i < stringArray.Length; i++)
        {
            if (stringArray[i] == null)
            {
                Debug.LogError("Can't save null entries in the string array when setting " + key);
                return false;
            }
            if (stringArray[i].Length > 255)
            {
                Debug.LogError("Strings cannot be longer than 255 characters when setting " + key);
                return false;
            }
            bytes[i + 1] = (byte)stringArray[i].Length;
        }
        // The plugin catches a failing SetString here and returns false. This stub lets the
        // exception propagate instead.
        PlayerPrefs.SetString(key, Convert.ToBase64String(bytes) + "|" + string.Join("", stringArray));
        return true;
    }

    public static string[] GetStringArray(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return new string[0];
        }
        string completeString = PlayerPrefs.GetString(key);
        int separatorIndex = completeString.IndexOf('|');
        if (separatorIndex < 4)
        {
            Debug.LogError("Corrupt preference file for " + key);
            return new string[0];
        }
        byte[] bytes = Convert.FromBase64String(completeString.Substring(0, separatorIndex));
        if ((ArrayType)bytes[0] != ArrayType.String)
        {
            Debug.LogError(key + " is not a string array");
            return new string[0];
        }
        string[] stringArray = new string[bytes.Length - 1];
        int stringIndex = separatorIndex + 1;
        for (int i = 0; i < stringArray.Length; i++)
        {
            int stringLength = bytes[i + 1];
            if (stringIndex + stringLength > completeString.Length)
            {
                Debug.LogError("Corrupt preference file for " + key);
                return new string[0];
            }
            stringArray[i] = completeString.Substring(stringIndex, stringLength);
            stringIndex += stringLength;
        }
        return stringArray;
    }

    private static bool SetFloatArray(string key, float[] floatArray)
    {
        byte[] bytes = new byte[4 * floatArray.Length + 1];
        bytes[0] = (byte)ArrayType.Float;
        for (int i = 0; i < floatArray.Length; i++)
        {
            WriteLittleEndian(BitConverter.GetBytes(floatArray[i]), bytes, 1 + 4 * i);
        }
        // As in SetIntArray, the plugin would return false when this write throws, while this stub
        // only ever returns true.
        PlayerPrefs.SetString(key, Convert.ToBase64String(bytes));
        return true;
    }

    private static float[] GetFloatArray(string key)
    {
        List<float> floats = new List<float>();
        byte[] bytes = ReadArray(key, ArrayType.Float);
        for (int i = 0; bytes != null && 1 + 4 * i < bytes.Length; i++)
        {
            floats.Add(BitConverter.ToSingle(ReadLittleEndian(bytes, 1 + 4 * i), 0));
        }
        return floats.ToArray();
    }

    // The stored bytes of a typed array, or null when the key is missing or holds something else.
    private static byte[] ReadArray(string key, ArrayType arrayType)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return null;
        }
        byte[] bytes = Convert.FromBase64String(PlayerPrefs.GetString(key));
        if ((bytes.Length - 1) % 4 != 0)
        {
            Debug.LogError("Corrupt preference file for " + key);
            return null;
        }
        if ((ArrayType)bytes[0] != arrayType)
        {
            Debug.LogError(key + " is not a " + arrayType + " array");
            return null;
        }
        return bytes;
    }

    private static void WriteLittleEndian(byte[] value, byte[] bytes, int index)
    {
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(value);
        }
        Array.Copy(value, 0, bytes, index, 4);
    }

    private static byte[] ReadLittleEndian(byte[] bytes, int index)
    {
        byte[] value = new byte[4];
        Array.Copy(bytes, index, value, 0, 4);
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(value);
        }
        return value;
    }
}
