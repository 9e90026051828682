/*
 * A bush that restores hunger when the hold completes, and ignores players whose hunger is already
 * full.
 */
using Zenvarex.Entites.Player;
using UnityEngine;

public class BerryBushController : InteractableElement
{
    [Header("Berry bush")]
    [SerializeField] private float timeToFullyReplenishHunger = 5f;

    protected override void OnInteraction(PlayerController player)
    {
        // Adds one frame's share of the full refill: with MaxHunger 100, 5 s and a 0.02 s frame
        // that is 100 / 5 * 0.02 = 0.4.
        player.AddHunger((player.MaxHunger / timeToFullyReplenishHunger) * Time.deltaTime);
    }

    protected override bool SearchPlayerCondition(PlayerController player)
    {
        if (!base.SearchPlayerCondition(player))
            return false;

        if (player.CurrentHunger >= player.MaxHunger)
            return false;

        return true;
    }
}
