/*
 * Tower that adds rate coins to CoinSystem about once per second of game time.
 */
using UnityEngine;

public class GoldMaker : Tower
{
	public int rate = 1;

	private float nextUpdateTime;

	private void FixedUpdate()
	{
		if(Time.time > nextUpdateTime) {
			nextUpdateTime = Time.time + 1f;
			CoinSystem.AddCoin(rate);
		}
	}
}
