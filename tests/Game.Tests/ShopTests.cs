/*
 * Shop logs in a fresh device, moves the camera to the Shop and sends the chosen tab, then returns
 * MyInfo for balance checks. Each test therefore starts from the same balances, 1000 gems and 3000
 * cash, as the assertions show. Purchases go through a buy button and then a confirm send. A
 * refusal is checked through a popup and unchanged balances.
 */
using UnityEngine;
using Xunit;

/// <summary>The Shop, a panel of the Lobby: songs bought with gems, cash changed into gems, credits through the billing stand-in.</summary>
public class ShopTests
{
	static MyInfo Shop(string tab)
	{
		World.ToLobby();
		Player.Command("send Main Camera MoveToShop");
		Player.Wait(0.5f);
		Player.Command("send Shop " + tab);
		Player.Wait(1);
		return MyInfo.instance;
	}

	[Fact]
	public void ASongBoughtWithGemsTurnsOwnedAndTooFewGemsAreRefused()
	{
		MyInfo me = Shop("SetmodeMusic");
		// Song 1003 is refused with 1000 gems: it is not owned, the move-to-shop popup appears and
		// the gems are unchanged.
		Player.Command("click Shop/MusicItemtList/PrefMusicItemListCell(Clone)/m_btnBuy");
		Player.Command("send Main Camera/m_popupBuyItem BuyItem");
		Player.Wait(1);
		Assert.Null(GameDefine.g_myItemList.FindByID(1003));
		Assert.True(World.Shown("Main Camera/m_popupMoveToShop"));
		Assert.Equal(1000, me.m_gem);

		Player.Command("send Main Camera/m_popupMoveToShop OnCancel");
		// The first gem item raises the gems to 11000. The song then costs 1500, leaving 9500.
		Player.Command("click Shop/GemList/m_goList/PrefGemItem(Clone)/m_btnBuy");
		Player.Wait(1);
		Player.Command("click Shop/MusicItemtList/PrefMusicItemListCell(Clone)/m_btnBuy");
		Player.Command("send Main Camera/m_popupBuyItem BuyItem");
		Player.Wait(1);
		Assert.NotNull(GameDefine.g_myItemList.FindByID(1003));
		Assert.Equal(11000 - 1500, me.m_gem);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void CashTurnsIntoGemsAndTooLittleCashIsRefused()
	{
		MyInfo me = Shop("SetmodeGem");
		// Item #2 is refused with 3000 cash. Item #1 then takes all 3000 cash and adds 30000 gems
		// to the 1000 already held.
		Player.Command("click Shop/GemList/m_goList/PrefGemItem(Clone)#2/m_btnBuy");
		Player.Wait(1);
		Assert.True(World.Shown("Main Camera/m_popupMoveToShop"));
		Assert.Equal(3000, me.m_cash);

		Player.Command("send Main Camera/m_popupMoveToShop OnCancel");
		Player.Command("click Shop/GemList/m_goList/PrefGemItem(Clone)#1/m_btnBuy");
		Player.Wait(1);
		Assert.Equal(0, me.m_cash);
		Assert.Equal(31000, me.m_gem);
		Assert.True(World.Shown("PopupRechargeResult"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void CreditsComeOnlyFromAPaidPurchase()
	{
		MyInfo me = Shop("SetmodeCash");
		// The finally block resets TestPurchaseResult to null so later tests start with an unset
		// purchase result.
		try
		{
			// With no result set, the purchase leaves cash at 3000 and shows a notice instead of
			// the recharge result.
			Player.Command("click Shop/CreditList/m_goList/PrefCashItem(Clone)#1/m_btnBuy");
			Player.Command("send PopupBuyCashConfirm OnBuy");
			Player.Wait(1);
			Assert.Equal(3000, me.m_cash);
			Assert.False(World.Shown("PopupRechargeResult"));
			Assert.NotNull(GameObject.Find("Main Camera/m_popupNotice"));

			Player.Command("send Main Camera/m_popupNotice Close");
			// With "paid", the same item adds 3000 cash, taking it from 3000 to 6000.
			IABAndroid.TestPurchaseResult = "paid";
			Player.Command("click Shop/CreditList/m_goList/PrefCashItem(Clone)#1/m_btnBuy");
			Player.Command("send PopupBuyCashConfirm OnBuy");
			Player.Wait(1);
			Assert.Equal(6000, me.m_cash);
			Assert.True(World.Shown("PopupRechargeResult"));
			Assert.Empty(Player.Errors);
		}
		finally
		{
			IABAndroid.TestPurchaseResult = null;
		}
	}
}
