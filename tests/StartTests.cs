/*
 * Checks what the menu shows after start. Offline, the ship lists come from the saved ship_list
 * file. Online, the account's list_av replaces that file. A low start changes how the quit dialog,
 * ads and the battle scene behave.
 */
using Common;
using Saber.Constant;
using Xunit;

public class StartTests
{
    [Fact]
    public void AnOfflineStartShowsTheSavedShipsOnTheMainPage()
    {
        // At 45 frames the loading panel is still up; 15 more frames bring MainPage and hide it.
        using (Menu m = new Menu("file ship_list ship_ca_01,ship_dd_02", "start", "frames 45"))
        {
            Assert.True(m.menu.loading_panel.active);
            m.Run("frames 15");
            Assert.Equal(MainUIStatus.MainPage, m.menu.now);
            Assert.True(m.menu.main_panel.active);
            Assert.False(m.menu.loading_panel.active);
            Assert.True(m.menu.ship_list_all.gameObject.active);
            Assert.Equal(new[] { "main_ship_1_01_button", "main_ship_1_08_button" }, Menu.Items(m.menu.ship_list_all));
            Assert.Equal(new[] { "main_ship_1_08_button" }, Menu.Items(m.menu.ship_list_dd));
        }
        // With no ship_list file given, only ship_ca_01's button appears.
        using (Menu m = Menu.Started())
        {
            Assert.Equal(new[] { "main_ship_1_01_button" }, Menu.Items(m.menu.ship_list_all));
        }
    }

    [Fact]
    public void AnOnlineStartTakesTheAccountsListAndSavesIt()
    {
        // Online, list_av replaces the saved list: its buttons show, ship_list is rewritten, and
        // each ship's own file gets "have":1.
        using (Menu m = Menu.Started("file ship_list ship_ca_01", "online", "prop list_av ship_ca_01,ship_bb_02"))
        {
            Assert.Equal(new[] { "main_ship_1_01_button", "main_ship_113_button" }, Menu.Items(m.menu.ship_list_all));
            Assert.Equal("ship_ca_01,ship_bb_02", FileUtils.getInstance().ReadFile("ship_list"));
            Assert.Contains("\"have\":1", FileUtils.getInstance().ReadFile("ship_bb_02"));
        }
    }

    [Fact]
    public void ALowStartHidesTheQuitDialogShowsAdsAndPlaysTheLowScene()
    {
        // A low start shows an ad with the quit dialog hidden. The first escape hides the ad, the
        // second opens the quit dialog and the third closes it. Battle then loads low_play.
        using (Menu m = new Menu("start low", "frames 60"))
        {
            Assert.False(m.menu.quit_panel.active);
            Assert.True(testAndroid.isAdsShowing());
            m.Run("escape");
            Assert.False(testAndroid.isAdsShowing());
            Assert.False(m.menu.quit_panel.active);
            m.Run("escape");
            Assert.True(m.menu.quit_panel.active);
            m.Run("escape");
            Assert.False(m.menu.quit_panel.active);
            m.Run("click main_battle_button");
            Assert.Equal("low_play", m.Scene);
        }
    }
}
