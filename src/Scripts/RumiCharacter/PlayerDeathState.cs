/*
 * Death state that brings horizontal movement to a stop and reloads scene 0 once the level's
 * transition time has passed. The exception is when a second chance amulet can be removed from the
 * inventory: that heals the player and returns them to idle.
 */
using UnityEngine;
using System.Linq;
using Zenvarex.Entites.Player;

public class PlayerDeathState : PlayerState
{
	private float enterTime;

	public PlayerDeathState(PlayerController playerScript) : base(playerScript) { }

	public override void OnEnter()
	{
		enterTime = Time.time;

		base.OnEnter();
		CheckForTransitions();
	}

	public override void OnFixedUpdate()
	{
		base.OnFixedUpdate();

		playerController.AproachVelocityX(0f, playerController.ForcedStandstillMovement);
	}

	public override void OnUpdate()
	{
		if (CheckForTransitions())
			return;

		base.OnUpdate();

		// The timer counts from the entry time stored in OnEnter.
		if (Time.time > enterTime + LevelManager.Instance.SceneTransitionTime)
		{
			playerController.InventoryController.OnPlayerDeath();
			LevelManager.Instance.LoadScene(0);
		}
	}

	protected override bool CheckForTransitions()
	{
		if (base.CheckForTransitions())
			return true;

		if (playerController.InventoryController.DeleteItem(playerController.InventoryController.GetItemsWithID("secondChanceAmulet").FirstOrDefault()))
		{
			playerController.InventoryGUIController.RefreshGUI();
			// The heal is the amulet upgrade's current value times max health, so 0.5 * 100 heals
			// 50.
			playerController.ApplyHeal((PersistentDataManager.InventoryController.GetItemsWithID("amuletUpgrade").FirstOrDefault() as UpgradeItem).GetCurrentValue() * playerController.MaxHealth);
			playerController.ChangeState(playerController.IdleState);
			return true;
		}

		return false;
	}
}
