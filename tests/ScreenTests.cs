/*
 * Drives the menu through scripted steps with Run, Click and Said, then checks menu.now against
 * MainUIStatus and checks which panels are active. Escape walks back through the screen history
 * and opens the quit dialog once no history is left. Clicks that come too soon after the last
 * accepted one are dropped. The end-of-battle screens are covered for a pvp result and for solo
 * wins and losses, including when an ad appears and which scene battle_button loads.
 */
using Common;
using Saber.Constant;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void BackWalksTheHistoryAfterTheAdThenAsksToQuit()
    {
        // Sixty frames after start are enough to reach the main page; StartTests shows that the
        // loading panel is still up at 45 frames.
        using (Menu m = new Menu("start", "frames 60"))
        {
            m.Click("main_shop_button");
            Assert.Equal(MainUIStatus.Shop_1, m.menu.now);
            Assert.True(m.menu.shop_1_panel.active);
            Assert.False(m.menu.main_panel.active);
            // The first escape on the shop leaves Shop_1 in place with no ad showing; the screen
            // only changes on the second escape.
            m.Run("frames 6", "escape");
            Assert.Equal(MainUIStatus.Shop_1, m.menu.now);
            Assert.False(testAndroid.isAdsShowing());
            m.Run("frames 6", "escape");
            Assert.Equal(MainUIStatus.MainPage, m.menu.now);
            Assert.True(m.menu.main_panel.active);
            Assert.False(m.menu.shop_1_panel.active);
            // With no history left, escape opens the quit dialog instead of leaving a screen.
            m.Run("frames 6", "escape");
            Assert.Equal(MainUIStatus.quit, m.menu.now);
            Assert.True(m.menu.quit_panel.active);
            // Confirming quit appears as an Application.Quit line in the text that Said collects.
            Assert.Contains("Application.Quit", m.Said("frames 6", "click quit_yes"));
            Assert.Contains("featureview: shown", m.Said("frames 6", "click info_button"));
            Assert.Equal(MainUIStatus.Info, m.menu.now);
            m.Click("main_setting_button");
            Assert.Equal(MainUIStatus.Settings, m.menu.now);
        }
    }

    [Fact]
    public void AClickWithinATenthOfASecondOfTheLastIsIgnored()
    {
        using (Menu m = Menu.Started())
        {
            // The first back click comes three frames after the shop click and is dropped. The
            // second comes six frames after the shop click and is accepted. If a dropped click
            // restarted the wait, the second click would also be dropped.
            m.Click("main_shop_button");
            m.Run("frames 3", "click shop_1_back");
            Assert.Equal(MainUIStatus.Shop_1, m.menu.now);
            m.Run("frames 3", "click shop_1_back");
            Assert.Equal(MainUIStatus.MainPage, m.menu.now);
        }
    }

    [Fact]
    public void LeavingTheUpgradeScreenMovesTheCameraBack()
    {
        using (Menu m = Menu.Started())
        {
            // Opening upgrade turns on cm2.upgrade_view and writes "0" to the upgrade file, while
            // env.upgrade stays false.
            m.Click("main_upgrade_button");
            Assert.True(m.menu.cm2.upgrade_view);
            Assert.False(m.env.upgrade);
            Assert.Equal("0", FileUtils.getInstance().ReadFile("upgrade"));
            // After main_money_1, the first escape keeps Upgrade and the camera view. Only the
            // second escape returns to MainPage and turns upgrade_view off.
            m.Click("main_money_1");
            m.Run("frames 6", "escape");
            Assert.Equal(MainUIStatus.Upgrade, m.menu.now);
            Assert.True(m.menu.cm2.upgrade_view);
            m.Run("frames 6", "escape");
            Assert.Equal(MainUIStatus.MainPage, m.menu.now);
            Assert.False(m.menu.cm2.upgrade_view);
        }
    }

    [Fact]
    public void APvpBattleEndsOnItsStatementAndBackLeadsToTheMainPage()
    {
        // The pvp result is queued before start, so the battle end is shown straight away with the
        // fail sound and DEFEAT.
        using (Menu m = new Menu("after pvp 0", "start"))
        {
            string said = m.Said("frames 60");
            Assert.Contains("sound: fail", said);
            Assert.Equal(MainUIStatus.Statement, m.menu.now);
            Assert.True(m.menu.statement_panel.active);
            Assert.False(m.menu.main_panel.active);
            Assert.Equal("DEFEAT", m.menu.statement_panel.GetComponent<NGUIStatementPanel>().result.text);
            // By the time the statement shows, GetSceneParams returns null for Main.
            Assert.Null(sceneManager.GetSceneParams("Main"));
            // Escape is sent after 50 frames and again 6 frames later, and together they land on
            // MainPage.
            m.Run("frames 50", "escape", "frames 6", "escape");
            Assert.Equal(MainUIStatus.MainPage, m.menu.now);
            Assert.True(m.menu.main_panel.active);
        }
    }

    [Fact]
    public void ASoloWinShowsItsResultPromptsPvpOnceAndPlaysTheNextLevel()
    {
        // Level 4 is saved as complete and set as the current Level, and a win is queued. After 75
        // frames this reaches pvp_unlock rather than AloneEnd.
        using (Menu m = new Menu("file level_4 {\"complete\":1}", "set Level 4", "after alone true", "start"))
        {
            Assert.Contains("sound: win", m.Said("frames 75"));
            Assert.Equal(MainUIStatus.pvp_unlock, m.menu.now);
            Assert.True(m.menu.pvp_unlock_panel.active);
            Assert.Equal("MISSION COMPLETE", m.menu.alone_panel.GetComponent<NGUIAlonePanel>().result.text);
            // The pvp_yindao file reads "0" once the prompt has appeared.
            Assert.Equal("0", FileUtils.getInstance().ReadFile("pvp_yindao"));
            // The ad is not up after 50 frames but is up 30 frames later. Escape hides it, as in
            // StartTests, before the prompt is closed.
            m.Run("frames 50");
            Assert.False(testAndroid.isAdsShowing());
            m.Run("frames 30");
            Assert.True(testAndroid.isAdsShowing());
            m.Run("escape");
            m.Click("pvp_unlock_close");
            Assert.Equal(MainUIStatus.AloneEnd, m.menu.now);
            Assert.False(m.menu.pvp_unlock_panel.active);
            Assert.True(m.menu.alone_panel.active);
            // After a win, battle_button moves Level from 4 to 5 and loads the cao scene.
            m.Click("battle_button");
            Assert.Equal(5, m.env.Level);
            Assert.Equal("cao", m.Scene);
        }
    }

    [Fact]
    public void ASoloLossGoesBackThroughTheLevelsAndReplaysTheSameLevel()
    {
        // A loss at level 3 keeps Level at 3 when battle_button replays, unlike the win case,
        // which moves to the next level.
        using (Menu m = new Menu("set Level 3", "after alone false", "start"))
        {
            Assert.Contains("sound: fail", m.Said("frames 75"));
            Assert.Equal(MainUIStatus.AloneEnd, m.menu.now);
            Assert.False(testAndroid.isAdsShowing());
            m.Run("frames 30");
            Assert.True(testAndroid.isAdsShowing());
            m.Run("escape");
            m.Click("battle_button");
            Assert.Equal(3, m.env.Level);
            Assert.Equal("cao", m.Scene);
            // Escapes from the cao scene step back through AloneEnd, then level, then MainPage.
            m.Run("frames 6", "escape");
            Assert.Equal(MainUIStatus.AloneEnd, m.menu.now);
            m.Run("frames 6", "escape");
            Assert.Equal(MainUIStatus.level, m.menu.now);
            m.Run("frames 6", "escape");
            Assert.Equal(MainUIStatus.MainPage, m.menu.now);
        }
    }
}
