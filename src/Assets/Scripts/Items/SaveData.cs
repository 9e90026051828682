/*
 * Serializable wrapper holding the saved items as primitives.
 */
using System;

[Serializable]
public struct SaveData
{
    public PrimitiveItem[] Items;
}
