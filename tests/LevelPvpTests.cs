/*
 * Drives the main menu through the level screen and the PvP entry, setting up saves, server
 * properties and flags with host lines, then checking the screen, the level, the shop ship and the
 * Loading scene asked for.
 */
using Saber.Constant;
using Xunit;

public class LevelPvpTests
{
    [Fact]
    public void TheLevelScreenMovesThroughTheScenesLendsShipsAndStartsTheMission()
    {
        using (Menu m = Menu.Started("file level_40 {\"ship\":\"ship_bb_04\"}"))
        {
            m.Click("main_battle_button");
            Assert.Equal(MainUIStatus.level, m.menu.now);
            m.Click("left_arrow");
            Assert.Equal(0, m.env.scene);
            // Ten right clicks from scene 0 are expected to stop at scene 9, where Level reads 37.
            for (int i = 0; i < 10; i++) m.Click("right_arrow");
            Assert.Equal(9, m.env.scene);
            Assert.Equal(37, m.env.Level);
            m.Click("level_3/level_button", "mission_ship_info");
            Assert.Equal(39, m.env.Level);
            Assert.Equal(MainUIStatus.level_choose, m.menu.now);
            m.Click("main_ship_1_01_button");
            Assert.Equal(MainUIStatus.level, m.menu.now);
            // The same pair of clicks on level_4 is expected to lead to the second shop at ship 15
            // instead; escape then leaves it, so mission_start_button can ask for the cao scene.
            m.Click("level_4/level_button", "mission_ship_info");
            Assert.Equal(MainUIStatus.Shop_2, m.menu.now);
            Assert.Equal(15, m.env.shop_ship);
            m.Run("frames 6", "escape");
            m.Click("mission_start_button");
            Assert.Equal("cao", m.Scene);
        }
        // The Freshman flag sends the battle button straight to the freshman scene.
        using (Menu m = Menu.Started("set Freshman true"))
        {
            m.Click("main_battle_button");
            Assert.Equal("freshman", m.Scene);
        }
    }

    [Fact]
    public void PvpChecksTheLockTheNetworkTheAvatarTheNameAndTheFuelInTurn()
    {
        using (Menu m = Menu.Started())
        {
            // Each click is expected to stop at the first unmet condition in turn: level 4
            // complete, a connection, an avatar, a name, then fuel.
            m.Click("main_pvp_button");
            Assert.Equal("COMPLETE LEVEL 1-4 TO UNLOCK", m.Popped);
            m.env.getLevel(4).complete = 1;
            m.Click("main_pvp_button");
            Assert.Equal("Network connection failed", m.Popped);
            m.Run("online", "prop avatar_array");
            m.Click("main_pvp_button");
            Assert.Equal(MainUIStatus.MainPage, m.menu.now);
            m.Run("prop avatar_array avatar_1");
            m.Click("main_pvp_button");
            Assert.Equal(MainUIStatus.Register, m.menu.now);
            // With a name and fuel 1, onRegister is expected to log PVP_Register and stop at the
            // slot screen; at fuel 2, onBuySlot logs PVP_Click and starts the ri scene.
            m.Run("prop name Bob", "set Energy 1");
            Assert.Contains("flurry: PVP_Register", m.Said("fire onRegister"));
            Assert.Equal(MainUIStatus.BuySlot, m.menu.now);
            m.Run("set Energy 2");
            Assert.Contains("flurry: PVP_Click", m.Said("fire onBuySlot"));
            Assert.Equal("ri", m.Scene);
            Assert.True(ClientApp.instance.game);
            Assert.Equal(-3f, ClientApp.instance.check_time);
        }
    }

    [Fact]
    public void RegistrationSendsTheTypedNameAndTheChosenFlag()
    {
        using (Menu m = Menu.Started("file level_4 {\"complete\":1}", "online"))
        {
            m.Click("main_pvp_button");
            NGUIFlagInfoPanel panel = m.menu.register_panel.GetComponent<NGUIFlagInfoPanel>();
            m.Click("flag_left");
            Assert.Equal("flag_3", panel.flag_sprite.spriteName);
            m.Click("flag_right", "flag_right");
            Assert.Equal(1, panel.flag);
            // Said runs the click as Click does but returns what it prints; with the name empty,
            // no register call reaches the server.
            Assert.DoesNotContain("register(", m.Said("frames 6", "click confirm_button"));
            Assert.Equal("Please enter your name.", m.Popped);
            m.Click("name_input");
            Assert.True(panel.name_input.isSelected);
            m.Run("type Bob");
            Assert.Contains("server <- register(Bob, 1)", m.Said("frames 6", "click confirm_button"));
        }
    }
}
