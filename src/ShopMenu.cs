using UnityEngine;

/// <summary>
/// The shop; sells coin packs through the app store.
/// </summary>
public class ShopMenu : MonoBehaviour
{
	public int _smallCoinPack = 100;
	public int _bigCoinPack = 500;

	public void Show()
	{
		gameObject.SetActiveRecursively(true);
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}

	public void OnBuyCoinsSmall()
	{
		buyCoins("coins.small", _smallCoinPack);
	}

	public void OnBuyCoinsBig()
	{
		buyCoins("coins.big", _bigCoinPack);
	}

	// An unpaid purchase adds nothing.
	void buyCoins(string productId, int coins)
	{
		AppStore.Purchase(productId, paid =>
		{
			if (paid)
			{
				PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + coins);
			}
		});
	}
}
