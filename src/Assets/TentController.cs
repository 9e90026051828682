/*
 * A one-time sleeping spot, usable only while its campfire burns. Completing the hold puts the
 * player to sleep and starts a crossfade. After the level's sleeping transition time, it sets the
 * day cycle time to 1, puts out the campfire and ends sleep.
 */
using System.Collections;
using Zenvarex.Entites.Player;
using UnityEngine;

public class TentController : InteractableElement
{
    [SerializeField] private CampfireController campfire;

    private bool slept = false;

    protected override bool ElementActiveCondition()
    {
        if (!base.ElementActiveCondition())
            return false;

        if (!campfire.IsFired)
            return false;

        if (slept)
            return false;

        return true;
    }

    protected override void OnInteraction(PlayerController player)
    {
        slept = true;

        player.ChangeState(player.SleepingState);

        StartCoroutine(FadeCoroutine());
    }

    private IEnumerator FadeCoroutine()
    {
        LevelManager.Instance.CrossfadeAnimator.SetTrigger("Transition");

        yield return new WaitForSeconds(LevelManager.Instance.SleepingTransitionTime);

        LevelManager.Instance.SetDayCycleTime(1f);

        campfire.Extinguish();

        PlayerController.Instance.SleepingState.FinishSleeping();

        LevelManager.Instance.CrossfadeAnimator.SetTrigger("End");
    }
}
