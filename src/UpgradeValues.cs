/*
 * Singleton for upgrade prices and descriptions: Awake keeps the first instance in the static uv
 * and destroys the GameObject of any later one.
 */
using UnityEngine;

public class UpgradeValues : MonoBehaviour {

	public static UpgradeValues uv;
	
	private const int maxUpgrades = 6;

	/// <summary>
	/// Types below 2 read index i and other types read i+1, so their first price is 1000 instead of
	/// 500.
	/// </summary>
	private int[] upgradePrices = {500, 1000, 1500, 2200, 3000, 3900, 5000};

	/// <summary>
	/// Returns 6 for every index.
	/// </summary>
	public int getMaxUpgradeValue(int i) {
		return maxUpgrades;
	}

	public int getUpgradePrice(int i, int type) {
		int price = 0;

		if (type < 2) {
			price = upgradePrices [i];
		} else {
			price = upgradePrices [i+1];
		}
			
		return price;
	}

	public string getUpgradeInfo(int i) {
		string info = string.Empty;

		// Indexes outside 0–4 get an empty string.
		if (i == 0) {
			info = "25% more damage per second";
		}
		else if (i == 1) {
			info = "25% more damage per second";
		}
		else if (i == 2) {
			info = "25% faster fire rate";
		}
		else if (i == 3) {
			info =  "25% faster charge rate";
		}
		else if (i == 4) {
			info = "25% more max shield";
		}


		return info;
	}

	void Awake() {
		if (uv == null) {
			uv = this;
		}
		else if (uv != this) {
			Destroy (gameObject);
		}
	}

}
