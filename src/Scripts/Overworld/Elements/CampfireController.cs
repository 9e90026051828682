/*
 * A campfire that can be lit only once: completing the hold turns on its effects and converts the
 * player's milk into cheese through the inventory. Extinguish, which the tent calls after sleep,
 * turns it off again, but wasOnceFired keeps it from being lit a second time.
 */
using Zenvarex.Entites.Player;
using UnityEngine;

public class CampfireController : InteractableElement
{
    [Header("Campfire")]
    [SerializeField] private GameObject effectsGameObject;

    public bool IsFired { get; private set; }

    public bool wasOnceFired = false;

    public void Extinguish()
    {
        IsFired = false;

        effectsGameObject?.SetActive(false);
    }

    protected override void Awake()
    {
        base.Awake();

        effectsGameObject?.SetActive(false);
    }


    protected override bool ElementActiveCondition()
    {
        if (!base.ElementActiveCondition())
            return false;

        if (IsFired)
            return false;

        if (wasOnceFired)
            return false;

        return true;
    }

    protected override void OnInteraction(PlayerController player)
    {
        IsFired = true;
        wasOnceFired = true;

        effectsGameObject?.SetActive(true);

        PlayerController.Instance.InventoryController.OnCampfireUse();
    }
}
