/*
 * Tests the coin pickup, the shop and the specials bar by calling their handlers directly and
 * reading the statics they update, such as SpawnUnitsScript.coinsCollected and the ShopScript
 * bought counters. Each test starts from the statics' initial values, which give the 15 coins the
 * shop first shows. The purchase theory maps each Buy method to its counter by name through
 * reflection.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Coins, the shop and the specials bar (JOBS.md 18, 19, 20).
/// </summary>
public class EconomyTests : GameTest
{
	[Fact]
	public void ACoinPopsOutAndOneClickCollectsIt()
	{
		Battle battle = StartBattle();
		// Instantiating a coin does not count it, so spawnedCoins is set to 1 by hand. This lets
		// the test check that collecting the coin lowers it to 0.
		GameObject coin = Object.Instantiate(battle.prefabs.coin, new Vector3(0f, 1f, 0f), Quaternion.identity);
		FightModeScript.spawnedCoins = 1;
		Play.Frame();
		// After one frame the coin has risen above the height of 1 it was spawned at.
		Assert.True(coin.transform.position.y > 1f);
		int coins = SpawnUnitsScript.coinsCollected;

		Assert.True(Host.Mouse(coin, "OnMouseDown"));
		Assert.Equal(coins + 1, SpawnUnitsScript.coinsCollected);
		Assert.Equal(0, FightModeScript.spawnedCoins);
		Assert.True(GameObject.Find("CoinSFX_GO").GetComponent<AudioSource>().isPlaying);
		Assert.NotNull(Find("Effect(Clone)"));
		Assert.False(coin.GetComponent<MeshRenderer>().enabled || coin.transform.GetChild(1).GetComponent<Light>().enabled);

		// A second click on a collected coin adds nothing, and the coin is removed by 3.1 seconds.
		Host.Mouse(coin, "OnMouseDown");
		Assert.Equal(coins + 1, SpawnUnitsScript.coinsCollected);
		Play.Seconds(3.1f);
		Assert.False(coin);
	}

	[Fact]
	public void TheShopSellsForCoinsShowsRedOrGreenButtonsExplainsAndCloses()
	{
		Battle battle = StartBattle();
		ShopScript shop = battle.shop;
		shop.ShowShopUI();
		Play.Frame();
		Assert.Equal("15", shop.coinTextUI.text);
		// With 15 coins the 10-coin button is green and swaps sprites. After the purchase it turns
		// red with a colour tint, while the 5 coins left still afford the 5-coin tesla tower,
		// shown green.
		Assert.Equal(shop.buyButton10_Green, shop.freezingAmmo_BuyButtonUI.sprite);
		Assert.Equal(Selectable.Transition.SpriteSwap, shop.freezingAmmo_BuyButtonUI.GetComponent<Button>().transition);

		shop.BuyFreezingAmmo();
		Play.Frame();
		Assert.Equal("5", shop.coinTextUI.text);
		Assert.Equal(1, ShopScript.freezingAmmoBought);
		Assert.Equal(shop.buyButton10_Red, shop.freezingAmmo_BuyButtonUI.sprite);
		Assert.Equal(Selectable.Transition.ColorTint, shop.freezingAmmo_BuyButtonUI.GetComponent<Button>().transition);
		Assert.Equal(shop.buyButton5_Green, shop.teslaTower_BuyButtonUI.sprite);

		shop.teslaTowerExplainPopUpOn();
		Assert.True(shop.explainDialogueBG.GetComponent<Image>().enabled);
		// The explain popup moves to a fixed anchored position and shows the item's text. Turning
		// it off clears the text to empty.
		Assert.Equal(new Vector2(140f, 126f), shop.explainDialogueBG.GetComponent<RectTransform>().anchoredPosition);
		Assert.StartsWith("Cast on 4 adjacent Power Crystals.", shop.explainText.text);
		shop.ExplainPopUpOff();
		Assert.Equal("", shop.explainText.text);

		shop.OkShopButton();
		Assert.False(shop.shopBG_UI.enabled || shop.okButtonShopUI.enabled);
		// Reopening the shop rereads the balance, so the new value of 12 is shown.
		SpawnUnitsScript.coinsCollected = 12;
		shop.ShowShopUI();
		Play.Frame();
		Assert.Equal("12", shop.coinTextUI.text);
	}

	/// <summary>
	/// Each row gives the Buy method, its static counter and its price. Six items cost 5 and two
	/// cost 10.
	/// </summary>
	[Theory]
	[InlineData("BuyTeslaTower", "teslaTowersBought", 5)]
	[InlineData("BuyFireArrows", "fireArrowsBought", 5)]
	[InlineData("BuyHealingPotion", "healingPotionsBought", 5)]
	[InlineData("BuyBerzerker", "berzerkersBought", 5)]
	[InlineData("BuyBootsOfHermes", "bootsOfHermesBought", 5)]
	[InlineData("BuyShieldOfHeracles", "shieldOfHeraclesBought", 5)]
	[InlineData("BuyFreezingAmmo", "freezingAmmoBought", 10)]
	[InlineData("BuyRageOfThor", "rageOfThorsBought", 10)]
	public void APurchaseNeedsItsPriceOrPlaysTheUnavailableSound(string buy, string bought, int price)
	{
		Battle battle = StartBattle();
		AudioSource unavailable = GameObject.Find("UnavailableSFX").GetComponent<AudioSource>();
		// With one coin short, the purchase plays the unavailable sound and leaves both the
		// balance and the counter unchanged. The exact price brings the balance to 0 and the
		// counter to 1.
		SpawnUnitsScript.coinsCollected = price - 1;
		typeof(ShopScript).GetMethod(buy).Invoke(battle.shop, null);
		Assert.True(unavailable.isPlaying);
		Assert.Equal(price - 1, SpawnUnitsScript.coinsCollected);
		// The boxed int from GetValue is compared with 0 through Equals.
		Assert.Equal(0, typeof(ShopScript).GetField(bought).GetValue(null));

		SpawnUnitsScript.coinsCollected = price;
		typeof(ShopScript).GetMethod(buy).Invoke(battle.shop, null);
		Assert.Equal(0, SpawnUnitsScript.coinsCollected);
		Assert.Equal(1, typeof(ShopScript).GetField(bought).GetValue(null));
	}

	[Fact]
	public void TheSpecialsBarCountsOwnedPowerUpsAndSelectsThemOnlyWithTheShopClosed()
	{
		Battle battle = StartBattle();
		SpecialsUI specials = battle.specials;
		// With two berzerkers owned, the count reads 2 and the berzerker icon is clickable. The
		// tesla icon, with none owned, is not.
		ShopScript.berzerkersBought = 2;
		Play.Frame();
		Assert.Equal("2", specials.berzerkerCountText.text);
		Assert.True(specials.berzerkerIcon.GetComponent<Button>().interactable);
		Assert.False(specials.teslaTowerIcon.GetComponent<Button>().interactable);
		// Selecting while the shop is still open is refused. Once OkShopButton closes the shop,
		// the same call shows the selector.
		specials.Berzerker();
		Assert.False(specials.selectorUI.enabled);

		battle.shop.OkShopButton();
		specials.Berzerker();
		Assert.True(specials.selectorUI.enabled);
		Assert.Equal(new Vector2(-191f, -330.5f), specials.selectorUI.GetComponent<RectTransform>().anchoredPosition);
		// Selecting the tesla tower with none owned leaves the selector where it was.
		specials.TeslaTower();
		Assert.Equal(new Vector2(-191f, -330.5f), specials.selectorUI.GetComponent<RectTransform>().anchoredPosition);
		// A right-click, mouse button 1, hides the selector.
		Host.MouseButton(1, true);
		Play.Frame();
		Assert.False(specials.selectorUI.enabled);
	}
}
