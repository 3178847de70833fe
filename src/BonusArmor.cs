/*
 * Armor pickup that refills hit points to hitPointsLimit and passes the amount restored to
 * reinitLives; for example, limit 5 at 2 hit points passes 3.
 */
using System;
using UnityEngine;

public class BonusArmor : BonusAbstract
{
	protected override string bonusName
	{
		get
		{
			return "BonusArmor";
		}
	}

	protected override string bonusActivationText
	{
		get
		{
			return "Repair armor";
		}
	}

	protected override void Action(GameObject go)
	{
		base.audio.Play();
		FireControl fireControl = go.GetComponent<FireControl>();
		int restored = fireControl.hitPointsLimit - fireControl.hitPoints;
		fireControl.hitPoints = fireControl.hitPointsLimit;
		fireControl.reinitLives(restored);
	}
}
