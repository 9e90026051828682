/*
 * Shows an item list owned elsewhere as slots. SetItemsListReference must be called before
 * RefreshGUI or Open, which rebuild every slot from the list's current contents. Subclasses choose
 * the stacking key mode.
 */
using System.Collections.Generic;
using System.Linq;
using Zenvarex.Items.Interfaces;
using UnityEngine;

public abstract class InventoryGUIController : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private GameObject inventoryPanel;
    [SerializeField] private Transform slotsRoot;
    [SerializeField] private GameObject slotPrefab;

    private IReadOnlyList<InventoryItem> items;

    protected abstract bool UseAtHomeStacking { get; }

    /// <summary>
    /// Open and closed is just the panel's active flag.
    /// </summary>
    public bool IsInventoryOpen => inventoryPanel.activeSelf;

    protected virtual void Start()
    {
    }

    public void SetItemsListReference(IReadOnlyList<InventoryItem> items) => this.items = items;

    public void RefreshGUI()
    {
        // Destroy is deferred until the end of the frame, so the old slots remain children until
        // then.
        foreach (Transform slot in slotsRoot)
            Destroy(slot.gameObject);

        // One slot per stack, items that can't stack get a slot of their own
        var stacks = items
            .GroupBy(item => item is IStackableItem stackable ? stackable.GetItemStackingKey(UseAtHomeStacking) : (object)item)
            .OrderBy(stack => stack.First().GetRenderData(stack.Count()).RenderOrder);

        // Three coins with one stacking key and two items that aren't IStackableItem give three
        // slots, the coin slot numbered 3. The order comes from the RenderOrder of each stack's
        // first item.
        foreach (var stack in stacks)
        {
            ItemSlotController slot = Instantiate(slotPrefab, slotsRoot, false).GetComponent<ItemSlotController>();
            slot.SetCorrespondingItem(stack.First());
            slot.SetDisplayedNumber(stack.Count());
            slot.RefreshGUI();
        }
    }

    public void Open()
    {
        inventoryPanel.SetActive(true);

        RefreshGUI();
    }

    public void Close() => inventoryPanel.SetActive(false);
}
