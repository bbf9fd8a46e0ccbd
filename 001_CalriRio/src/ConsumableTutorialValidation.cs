/*
 * When its tutorial starts, makes sure the player holds at least one Meteor consumable, granting
 * exactly one if they have none.
 */
using UnityEngine;

public class ConsumableTutorialValidation : StaticMapTutorialValidation
{
	public override void OnTutorialStart()
	{
		var meteorCard = ConsumableManager.GetConsumableItem(ConsumableType.Meteor);
		
		if (meteorCard == null)
			meteorCard = new ConsumableItem(ConsumableDatabase.GetData(3), 0);
		
		if (meteorCard.amount > 0) return;
		
		ConsumableManager.AddConsumable(meteorCard.data.type, 1);
	}
}
