using Saber.Constant;
using Xunit;

public class RankOfferTests
{
    [Fact]
    public void TheRankScreenAsksForOthersInfoAndARankBonusShowsItself()
    {
        using (Menu m = Menu.Started())
        {
            // Offline, the rank button only pops the failure; online, it opens the list, and
            // clicking rank_2 asks the server for captain_2's info.
            m.Click("main_rank_button");
            Assert.Equal("Network connection failed!", m.Popped);
            m.Run("online");
            m.Click("main_rank_button");
            Assert.Equal(MainUIStatus.Rank, m.menu.now);
            Assert.Contains("server <- reqOthersInfo(captain_2)", m.Said("frames 6", "click rank_2"));
            m.Run("fire OthersInfo");
            Assert.Equal(MainUIStatus.OthersInfo, m.menu.now);
            m.Run("frames 6", "escape");
            m.Click("rank_tishi_button");
            Assert.Equal(MainUIStatus.rank_dialog_2, m.menu.now);
            // After two escapes, setting bonus, rank and the RankBonus flag is expected to open
            // the bonus panel within one frame, show both values and clear the flag.
            m.Run("frames 6", "escape", "frames 6", "escape", "set bonus 300", "set rank 5", "set RankBonus true", "frames 1");
            Assert.Equal(MainUIStatus.rank_bonus, m.menu.now);
            NGUIRankBonusPanel panel = m.menu.rank_bonus_panel.GetComponent<NGUIRankBonusPanel>();
            Assert.Equal("300", panel.bonus_label.text);
            Assert.Equal("5", panel.rank_label.text);
            Assert.False(m.env.RankBonus);
        }
    }

    [Fact]
    public void TheLimitedOfferOpensByItselfOnceInsideItsTwoDays()
    {
        // 1000000 − 827200 = 172800 s, exactly two days, so the offer stays shut; with 996400 only
        // 3600 s have passed, and the menu opens it over the main panel.
        using (Menu m = Menu.Started("online", "prop now_time 1000000", "prop limited_offer_time 827200"))
        {
            Assert.Equal(MainUIStatus.MainPage, m.menu.now);
        }
        using (Menu m = Menu.Started("online", "prop now_time 1000000", "prop limited_offer_time 996400"))
        {
            Assert.Equal(MainUIStatus.LimitedOffer, m.menu.now);
            Assert.True(m.menu.limited_panel.active);
            Assert.True(m.menu.main_panel.active);
            // It does not reopen in the next ten frames; its button reopens it, buying asks for
            // product 12, and showing leads to shop ship 16.
            m.Run("frames 6", "escape", "frames 10");
            Assert.Equal(MainUIStatus.MainPage, m.menu.now);
            m.Click("limited_offer_button_bg");
            Assert.Equal(MainUIStatus.LimitedOffer, m.menu.now);
            Assert.Contains("purchase 12: unpaid", m.Said("frames 6", "click limited_buy"));
            m.Click("limited_show");
            Assert.Equal(MainUIStatus.Shop_2, m.menu.now);
            Assert.Equal(16, m.env.shop_ship);
        }
    }

    [Fact]
    public void RechargeScreensAskForTheirProductUnpaid()
    {
        using (Menu m = Menu.Started())
        {
            m.Click("main_money_1");
            Assert.Equal(MainUIStatus.Recharge_1, m.menu.now);
            Assert.Contains("purchase 1: unpaid", m.Said("frames 6", "click silver_pack/purchase_bg"));
            m.Click("main_money_2");
            Assert.Equal(MainUIStatus.Recharge_2, m.menu.now);
            Assert.Contains("purchase 2: unpaid", m.Said("frames 6", "click gold_pack/purchase_bg"));
        }
    }

    [Fact]
    public void AVideoIsAskedForAndItsRewardShown()
    {
        using (Menu m = Menu.Started("online", "set Energy 4"))
        {
            Assert.Contains("video: asked to show", m.Said("frames 6", "click main_video_button"));
            Assert.Equal(0, m.env.VideoType);
            m.Click("energy_bg", "slot_video_button");
            Assert.Equal(1, m.env.VideoType);
            Assert.Contains("flurry: VideoWatch 1", m.Said("fire OnVideoReward 1"));
            Assert.Equal(MainUIStatus.VideoReward, m.menu.now);
            Assert.Equal("Fuel", m.menu.video_reward_panel.GetComponent<NGUIVideoReward>().reward.text);
            Assert.False(m.menu.slot_panel.active);
        }
    }

    [Fact]
    public void MessagesShowForTheirTimeAndAdsAndTheStoreAreAskedFor()
    {
        using (Menu m = Menu.Started())
        {
            // At 0.02 s a frame, 50 frames are 1.0 s and the message still shows; by 1.2 s it is
            // hidden.
            m.Run("fire PopText Hello there", "frames 50");
            Assert.Equal("Hello there", m.Popped);
            Assert.True(m.menu.pop_text.gameObject.active);
            m.Run("frames 10");
            Assert.False(m.menu.pop_text.gameObject.active);
            // The DisableConnect flag is expected to turn into the failure message and be reset
            // within 240 frames, 4.8 s.
            m.Run("set DisableConnect true", "frames 240");
            Assert.Equal("Network connection failed!", m.Popped);
            Assert.True(m.menu.pop_text.gameObject.active);
            Assert.False(m.env.DisableConnect);
            m.Run("frames 20");
            Assert.False(m.menu.pop_text.gameObject.active);
            Assert.Contains("ads: shown", m.Said("frames 6", "click main_ads"));
            Assert.Contains("store: more games", m.Said("frames 6", "click main_more_button"));
        }
    }
}
