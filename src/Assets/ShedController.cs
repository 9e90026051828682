/*
 * Interactable whose completed hold has no effect of its own.
 */
using Zenvarex.Entites.Player;
using UnityEngine;

public class ShedController : InteractableElement
{
    protected override void OnInteraction(PlayerController player)
    {

    }
}
