/*
 * Slot display for an item stack; RenderOrder sorts the stacks.
 */
using UnityEngine;

public struct ItemRenderData
{
    public Sprite Sprite;
    public string Number;
    public int RenderOrder;
}
