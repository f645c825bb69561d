/*
 * Generic helpers that check a name against an enum T, parse a name or a number into T, and count
 * T's values. StatusType lists four stats.
 */
using UnityEngine;

public static class TypeData
{
    public enum StatusType
    {
        HP,

        ATK,

        DEF,

        SPD,
    }

    public static bool ContainsKey<T>(string targetKey)
    {
        foreach (var enumNum in System.Enum.GetValues(typeof(T)))
        {
            // Compares names exactly, so matching is case-sensitive.
            if (enumNum.ToString() == targetKey)
            {
                return true;
            }
        }
        return false;
    }

    public static T KeyToType<T>(string targetKey)
    {
        return (T)System.Enum.Parse(typeof(T), targetKey);
    }

    public static T NoToType<T>(int targetNo)
    {
        return (T)System.Enum.ToObject(typeof(T), targetNo);
    }

    public static int GetTypeNum<T>()
    {
        return System.Enum.GetValues(typeof(T)).Length;
    }
}
