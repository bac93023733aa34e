/*
 * Lists the menu's screens, one value for each, starting with Start; NGUIAlonePanel changes to
 * Playing to begin the next solo battle.
 */
namespace Saber.Constant{
	/// <summary>
	/// The screens of the main menu.
	/// </summary>
	public enum MainUIStatus{
		Start,
		MainPage,
		VideoReward,
		pvp_unlock,
		quit,
		ship_info,
		Playing,
		Shop_1,
		Shop_2,
		DailyBonus,
		Rank,
		rank_dialog_1,
		rank_dialog_2,
		Recharge_1,
		Recharge_2,
		BuySlot,
		LimitedOffer,
		Settings,
		Upgrade,
		Statement,
		Info,
		Register,
		OthersInfo,
		level,
		level_choose,
		rank_bonus,
		AloneEnd
	}
}
