/*
 * Inventory controller subtype that adds nothing to its base class.
 */
using UnityEngine;

public class PersistentInventoryController : InventoryController
{

}
