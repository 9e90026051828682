using TMPro;
using UnityEngine;

public class ItemPickupMarkerText : MonoBehaviour
{
    public static void Spawn(string text, GameObject prefab, Transform root)
    {
        // Create a marker
        GameObject pickupMarker = Instantiate(prefab, root, false);

        // Set the text
        pickupMarker.GetComponent<TextMeshProUGUI>().text = text;
    }

    // Called in animation
    public void OnAnimationEnd()
    {
        // The animation must call this, otherwise the marker stays in the scene.
        Destroy(gameObject);
    }
}
