/*
 * Covers purchases from the menu: buying ships with gold (Cash_2) or silver (Cash_1), system
 * upgrades, fuel refills and the daily bonus. Offline, a buy pops "Network connection failed!".
 * Online with too little cash, it pops a shortage message and opens Recharge_2 for gold or
 * Recharge_1 for silver. With enough cash, the server call appears in the text from Said. The
 * daily bonus is checked both through the menu and directly on an Account.
 */
using Common;
using KBEngine;
using Saber.Constant;
using Xunit;

public class ShopTests
{
    [Fact]
    public void TheShopShowcasesAShipAndBuysItWithGoldOrSilver()
    {
        using (Menu m = Menu.Started())
        {
            // The camera effect is expected to be on while a shop ship is being showcased.
            CameraEffect effect = m.menu.cm2.GetComponent<CameraEffect>();
            m.Click("main_shop_button", "shop_ship_7");
            Assert.Equal(MainUIStatus.Shop_2, m.menu.now);
            Assert.Equal(new[] { "Ship_Show/7" }, m.Models);
            Assert.True(effect.enabled);
            m.Click("ship_jinbi_button");
            Assert.Equal("Network connection failed!", m.Popped);
            // At 39 gold the buy is one short; the next steps show that 40 is enough.
            m.Run("online", "set Cash_2 39");
            m.Click("ship_jinbi_button");
            Assert.Equal(MainUIStatus.Recharge_2, m.menu.now);
            Assert.Equal("Don't have enough gold.", m.Popped);
            // Opening recharge switches the showcase back to Ship_Show/1 and turns the camera
            // effect off.
            Assert.Equal(new[] { "Ship_Show/1" }, m.Models);
            Assert.False(effect.enabled);
            // With 40 gold and 4000 silver both buttons send buyShip for ship_dd_01, with 1 for
            // gold and 0 for silver.
            m.Run("frames 6", "escape", "set Cash_2 40", "set Cash_1 4000");
            Assert.Contains("server <- buyShip(ship_dd_01, 1)", m.Said("frames 6", "click ship_jinbi_button"));
            Assert.Contains("server <- buyShip(ship_dd_01, 0)", m.Said("frames 6", "click ship_yinbi_button"));
            // At 3999 silver the buy is one below the 4000 that worked.
            m.Run("set Cash_1 3999");
            m.Click("ship_yinbi_button");
            Assert.Equal(MainUIStatus.Recharge_1, m.menu.now);
            Assert.Equal("Don't have enough silver.", m.Popped);
        }
    }

    [Fact]
    public void ThePanoramaTakesTheNextClickAndShipInfoOpensFromTheList()
    {
        using (Menu m = Menu.Started("online", "set Cash_2 100"))
        {
            m.Click("main_shop_button", "ship_info_button");
            Assert.Equal(MainUIStatus.ship_info, m.menu.now);
            m.Run("frames 6", "escape");
            // shipinfo_quanjing sets quanjing, and the next click is used up by it: no buyShip is
            // sent and the flag clears.
            m.Click("shop_ship_2", "shipinfo_quanjing");
            Assert.True(m.menu.quanjing);
            Assert.DoesNotContain("buyShip", m.Said("frames 6", "click ship_jinbi_button"));
            Assert.False(m.menu.quanjing);
        }
    }

    [Fact]
    public void AnUpgradeIsAskedOnlineBelowTheTopLevelWhenTheSilverIsThere()
    {
        using (Menu m = Menu.Started())
        {
            m.Click("main_upgrade_button", "system_2");
            // Clicking system_2 sets env.ChosedSystem to 2.
            Assert.Equal(2, m.env.ChosedSystem);
            m.Click("upgrade_button");
            Assert.Equal("Network connection failed!", m.Popped);
            m.Run("online");
            m.Click("upgrade_button");
            Assert.Equal(MainUIStatus.Recharge_1, m.menu.now);
            Assert.Equal("Don't have enough silver.", m.Popped);
            m.Run("frames 6", "escape", "set Cash_1 500");
            // With 500 silver, the upgrade sends updateShip(1, 2).
            Assert.Contains("server <- updateShip(1, 2)", m.Said("frames 6", "click upgrade_button"));
            // Once system 2 is at level 4, no request is sent, matching the test's top-level
            // limit.
            m.env.getShip().ship_level[2] = 4;
            Assert.DoesNotContain("updateShip", m.Said("frames 6", "click upgrade_button"));
        }
    }

    [Fact]
    public void TheFuelScreenOpensBelowFullAndRefillsWithGold()
    {
        using (Menu m = Menu.Started())
        {
            m.Click("energy_bg");
            Assert.Equal("Network connection failed!", m.Popped);
            m.Run("online");
            m.Click("energy_bg");
            // Online with full fuel, the screen stays closed and a message pops instead.
            Assert.Equal("Fuel is already filled!", m.Popped);
            // Energy of 4 is below full, so the BuySlot screen opens.
            m.Run("set Energy 4");
            m.Click("energy_bg");
            Assert.Equal(MainUIStatus.BuySlot, m.menu.now);
            // A refill fails at 5 gold and goes through at 6.
            m.Run("set Cash_2 5");
            m.Click("refill_button");
            Assert.Equal(MainUIStatus.Recharge_2, m.menu.now);
            Assert.Equal("Don't have enough gold.", m.Popped);
            m.Run("frames 6", "escape", "set Cash_2 6");
            Assert.Contains("server <- buyEnergy()", m.Said("frames 6", "click refill_button"));
            // The onBuySlot event pops the level unlock message.
            m.Run("fire onBuySlot");
            Assert.Equal("COMPLETE LEVEL 1-4 TO UNLOCK", m.Popped);
        }
    }

    [Fact]
    public void TheDailyBonusOpensByItselfOnceASessionAndShowsShipSeven()
    {
        // With now_time past daily_time, DailyBonus opens by itself on top of the main page.
        using (Menu m = Menu.Started("online", "prop now_time 1000000", "prop daily_time 900000"))
        {
            Assert.Equal(MainUIStatus.DailyBonus, m.menu.now);
            Assert.True(m.menu.daily_panel.active);
            Assert.True(m.menu.main_panel.active);
            Assert.Contains("server <- getDailyBonus()", m.Said("frames 6", "click get_daily_bonus"));
            // chakan_Ship opens Shop_2 with shop_ship set to 7.
            m.Click("chakan_Ship");
            Assert.Equal(MainUIStatus.Shop_2, m.menu.now);
            Assert.Equal(7, m.env.shop_ship);
            // Back on MainPage the bonus does not open by itself again; main_daily_button still
            // opens it.
            m.Run("frames 6", "escape", "frames 6", "escape", "frames 10");
            Assert.Equal(MainUIStatus.MainPage, m.menu.now);
            m.Click("main_daily_button");
            Assert.Equal(MainUIStatus.DailyBonus, m.menu.now);
        }
        // With Freshman true, the same times leave the start on MainPage.
        using (Menu m = Menu.Started("set Freshman true", "online", "prop now_time 1000000", "prop daily_time 900000"))
        {
            Assert.Equal(MainUIStatus.MainPage, m.menu.now);
        }
    }

    [Fact]
    public void TheDailyBonusIsDueOnANewDayOnly()
    {
        // daily() is checked straight from the account properties, without a Menu.
        Account account = new Account();
        // now_time is 60 past the base value and daily_time is 60 before it, so the bonus is due.
        account.definedProperties["now_time"] = 950400.0 + 60;
        account.definedProperties["daily_time"] = 950400.0 - 60;
        Assert.True(account.daily());
        // Moving daily_time onto the base value, 60 before now_time, makes the bonus not due.
        account.definedProperties["daily_time"] = 950400.0;
        Assert.False(account.daily());
    }
}
