/*
 * A single inventory slot that draws an item with a count and forwards clicks to the item's use
 * logic. The item and number must be set before RefreshGUI is called.
 */
using Zenvarex.Entites.Player;
using Zenvarex.Items.Interfaces;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemSlotController : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private TextMeshProUGUI text;
    private int number;
    private InventoryItem item;

    public void RefreshGUI()
    {
        // The item decides how the count is shown, such as blank, K or M, or "n/max".
        ItemRenderData renderData = item.GetRenderData(number);
        image.sprite = renderData.Sprite;
        text.text = renderData.Number;
    }

    public void UseCorrespondingItem()
    {
        var player = PlayerController.Instance;

        // Items that are not usable give null from the cast, so clicking them does nothing.
        if (player.IsMidDadventure)
        {
            (item as IUsableItem)?.UseItemAtDadventure(player);
        }
        else
        {
            (item as IUsableItem)?.UseItemAtHome(player);
        }
    }

    public void SetCorrespondingItem(InventoryItem item) => this.item = item;

    public void SetDisplayedNumber(int number) => this.number = number;
}
