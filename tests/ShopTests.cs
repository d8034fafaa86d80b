/*
 * Tests that the buy-coins menu takes over the screen from the shop and title, goes back on hide,
 * a back message or Escape, and adds saved coins only after a paid store answer. The constructor
 * builds each test's shop, title and menu, then steps the host once so they settle before any
 * assertion.
 */
using UnityEngine;
using Xunit;

public class ShopTests : SceneTest
{
	readonly ShopMenu _shop;
	readonly GameObject _title;
	readonly BuyCoinsMenu _menu;

	public ShopTests()
	{
		_shop = Build.Shop();
		_title = Build.Object("Title", Vector3.zero);
		_menu = Build.BuyCoinsMenu(_shop, _title);
		Host.Step(0.05f);
	}

	void AssertShown(bool shown)
	{
		// Checks a child of both the menu and the shop as well, so a screen switched only halfway
		// fails.
		Assert.Equal(shown, _menu.gameObject.active);
		Assert.Equal(shown, _menu.transform.Find("Big pack button").gameObject.active);
		Assert.Equal(!shown, _shop.gameObject.active);
		Assert.Equal(!shown, _shop.transform.Find("Shop items").gameObject.active);
		Assert.Equal(!shown, _title.active);
	}

	[Fact]
	public void MenuShowsOverTheShopAndGoesBackByHideButtonOrEscape()
	{
		Assert.False(_menu.gameObject.active);
		// Escape while the menu is hidden must leave the shop open.
		Host.Step(0.05f, KeyCode.Escape);
		Assert.True(_shop.gameObject.active);
		_menu.Show();
		AssertShown(true);
		Sprite small = _menu.transform.Find("Small pack button").GetComponent<EasySprite>().sprite;
		Sprite big = _menu.transform.Find("Big pack button").GetComponent<EasySprite>().sprite;
		// The big pack sprite must come before the small one in the small sprite's manager list.
		Assert.True(small.manager.sprites.IndexOf(big) < small.manager.sprites.IndexOf(small));
		_menu.Hide();
		AssertShown(false);
		_menu.Show();
		_menu.gameObject.SendMessage("ClickedBack");
		AssertShown(false);
		_menu.Show();
		Host.Step(0.05f, KeyCode.Escape);
		AssertShown(false);
	}

	[Fact]
	public void CoinPacksAreAddedOnlyWhenPaid()
	{
		_menu.Show();
		int coins = PlayerPrefs.GetInt("coins", 0);
		_menu.gameObject.SendMessage("OnBuyCoinsSmall");
		_menu.gameObject.SendMessage("OnBuyCoinsBig");
		// With no paid answer, neither purchase message may change the saved coin count.
		Assert.Equal(coins, PlayerPrefs.GetInt("coins", 0));
		AppStore.AnswerNextPurchasePaid();
		_menu.gameObject.SendMessage("OnBuyCoinsSmall");
		Assert.Equal(coins + _shop._smallCoinPack, PlayerPrefs.GetInt("coins", 0));
		// The paid answer is set again before each buy, so each pack adds its own amount on top of
		// the earlier total.
		AppStore.AnswerNextPurchasePaid();
		_menu.gameObject.SendMessage("OnBuyCoinsBig");
		Assert.Equal(coins + _shop._smallCoinPack + _shop._bigCoinPack, PlayerPrefs.GetInt("coins", 0));
	}
}
