/*
 * A serializable bag of typed key-value data used to save items. It keeps four pairs of parallel
 * lists, a key list and a value list for each of int, bool, string and float. Index i of a key
 * list always names index i of its value list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct PrimitiveItem
{
    public string ItemID;
    public Type ItemType;

    public bool IsOptimizedSave;

    [SerializeField] private List<string> integersKeys;
    [SerializeField] private List<string> boolsKeys;
    [SerializeField] private List<string> stringsKeys;
    [SerializeField] private List<string> floatsKeys;

    [SerializeField] private List<int> integers;
    [SerializeField] private List<bool> bools;
    [SerializeField] private List<string> strings;
    [SerializeField] private List<float> floats;

    public PrimitiveItem(string itemID, Type itemType)
    {
        // Assigning a default struct first means every field is initialized before the lists are
        // set.
        this = new PrimitiveItem();

        ItemID = itemID;
        ItemType = itemType;

        IsOptimizedSave = false;

        integersKeys = new();
        boolsKeys = new();
        stringsKeys = new();
        floatsKeys = new();

        integers = new();
        bools = new();
        strings = new();
        floats = new();
    }

    public object this[string key]
    {
        get
        {
            int keyIndex;

            // Lookups search ints, then bools, then strings, then floats. A key that is not found
            // returns null.
            if ((keyIndex = integersKeys.IndexOf(key)) != -1)
            {
                return integers[keyIndex];
            }
            else if ((keyIndex = boolsKeys.IndexOf(key)) != -1)
            {
                return bools[keyIndex];
            }
            else if ((keyIndex = stringsKeys.IndexOf(key)) != -1)
            {
                return strings[keyIndex];
            }
            else if ((keyIndex = floatsKeys.IndexOf(key)) != -1)
            {
                return floats[keyIndex];
            }

            return null;
        }

        set
        {
            // An existing key is overwritten in place, and the value must cast to that key's
            // original type. A new key goes to AddData.
            if (integersKeys.Contains(key))
            {
                integers[integersKeys.IndexOf(key)] = (int)value;
            }
            else if (boolsKeys.Contains(key))
            {
                bools[boolsKeys.IndexOf(key)] = (bool)value;
            }
            else if (stringsKeys.Contains(key))
            {
                strings[stringsKeys.IndexOf(key)] = (string)value;
            }
            else if (floatsKeys.Contains(key))
            {
                floats[floatsKeys.IndexOf(key)] = (float)value;
            }
            else
            {
                AddData(key, value);
            }
        }
    }

    private void AddData(string key, object value)
    {
        // The list is chosen by the runtime type. Other types, such as double or long, throw.
        if (value is int intValue)
        {
            integersKeys.Add(key);
            integers.Add(intValue);
        }
        else if (value is string stringValue)
        {
            stringsKeys.Add(key);
            strings.Add(stringValue);
        }
        else if (value is bool boolValue)
        {
            boolsKeys.Add(key);
            bools.Add(boolValue);
        }
        else if (value is float floatValue)
        {
            floatsKeys.Add(key);
            floats.Add(floatValue);
        }
        else
        {
            throw new Exception("Not supported data type for ItemPrimitive data: " + value.GetType().Name);
        }
    }
}
