/*
 * Lets the player trigger a world object by holding the interaction input near it for
 * interactionDuration seconds. Each frame, Update first hides the icon and resets the progress
 * bar, and stops if the element is inactive. Otherwise GetPlayersToProcess takes on the player
 * singleton when it is in range and holding input. ProcessCurrentPlayer then advances the hold,
 * drops the player if either condition fails, and calls the subclass's OnInteraction once time is
 * up. Subclasses narrow the three condition methods.
 */
using System.Linq;
using Zenvarex.Entites.Player;
using UnityEngine;
using UnityEngine.UI;

public abstract class InteractableElement : MonoBehaviour
{
    [Header("Progress bar")]
    [SerializeField] private bool showProgessBar = true;
    [SerializeField] private Slider progressBarSlider;
    [SerializeField] private GameObject progressBar;

    [Header("Interaction icon")]
    [SerializeField] private bool showInteractionIcon = true;
    [SerializeField] private Image interactionIcon;

    [Header("Options")]
    [SerializeField] private bool interactionEnabled = true;
    [SerializeField] private bool stopWhenHurt = true;
    [SerializeField] private float interactionDistance;
    [SerializeField] protected float interactionDuration;
    [SerializeField] private string[] allowedDamageSources;
    [SerializeField] private Vector2 interactionPointOffset;

    /// <summary>
    /// Stays at infinity until a hold starts, then marks the zero point for both the progress bar
    /// and the completion check.
    /// </summary>
    private float interactionStart = float.PositiveInfinity;
    private PlayerController currentlyProcessedPlayer;

    protected abstract void OnInteraction(PlayerController player);

    protected virtual void Update()
    {
        if (interactionIcon != null)
            interactionIcon.enabled = false;

        if (progressBar != null)
            progressBar.SetActive(false);

        if (progressBarSlider != null)
            progressBarSlider.value = 100f;

        // Returning here leaves the icon hidden and the bar full, as set just above.
        if (!ElementActiveCondition())
            return;

        GetPlayersToProcess();
        ProcessCurrentPlayer();
    }

    protected virtual void Awake()
    {
        progressBar?.SetActive(false);

        if (interactionIcon != null)
            interactionIcon.enabled = showInteractionIcon;
    }

    protected virtual bool ProcessedPlayerCondition(PlayerController player)
    {
        if (!player.InputController.InteractionInputData.ActiveNow)
            return false;

        // Only hits whose source is not listed in allowedDamageSources cancel the hold; with
        // sources {"Spikes"} and "Spikes" allowed, Except is empty and the hold continues.
        if (player.WasHurtThisFrame && stopWhenHurt && player.ThisFrameHitsSource.Except(allowedDamageSources).Any())
            return false;

        return true;
    }

    protected virtual bool SearchPlayerCondition(PlayerController player)
    {
        // Distance is measured in 2D, ignoring z, from the position shifted by
        // interactionPointOffset; OnDrawGizmos draws the same circle.
        if (Vector2.Distance(player.transform.position, transform.position + (Vector3)interactionPointOffset) > interactionDistance)
            return false;

        if (player.CurrentState is PlayerDeathState)
            return false;

        return true;
    }

    protected virtual bool ElementActiveCondition()
    {
        if (!interactionEnabled)
            return false;

        return true;
    }

    private void ProcessCurrentPlayer()
    {
        if (currentlyProcessedPlayer is null)
            return;

        if (interactionIcon != null)
            interactionIcon.enabled = false;

        // The bar counts down from 100 to 0: with interactionDuration 2 and 0.5 s elapsed it shows
        // 100 - 50 / 2 = 75.
        if (progressBarSlider != null)
            progressBarSlider.value = 100f - (((Time.time - interactionStart) * 100f) / interactionDuration);

        if (progressBar != null)
            progressBar.SetActive(showProgessBar);

        // Dropping the player means the next frame starts a fresh hold, so progress restarts from
        // zero.
        if (!SearchPlayerCondition(currentlyProcessedPlayer))
        {
            currentlyProcessedPlayer = null;

            return;
        }

        if (!ProcessedPlayerCondition(currentlyProcessedPlayer))
        {
            currentlyProcessedPlayer = null;

            return;
        }

        // The comparison is strict and Time.time does not change within a frame, so completion
        // lands on a later frame than the start, even with a duration of zero.
        if (Time.time > interactionStart + interactionDuration)
        {
            OnInteraction(currentlyProcessedPlayer);

            currentlyProcessedPlayer = null;

            return;
        }
    }

    private void GetPlayersToProcess()
    {
        if (currentlyProcessedPlayer is not null)
            return;

        if (progressBar != null)
            progressBar.SetActive(false);

        if (progressBarSlider != null)
            progressBarSlider.value = 100f;

        if (!SearchForPlayer())
            return;

        if (interactionIcon != null)
            interactionIcon.enabled = showInteractionIcon;

        // Being in range is enough to show the icon; the hold starts only when the input is also
        // active.
        if (!ProcessedPlayerCondition(PlayerController.Instance))
            return;

        currentlyProcessedPlayer = PlayerController.Instance;

        interactionStart = Time.time;
    }

    private bool SearchForPlayer()
    {
        if (SearchPlayerCondition(PlayerController.Instance))
            return true;

        return false;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position + (Vector3)interactionPointOffset, interactionDistance);
    }
}
