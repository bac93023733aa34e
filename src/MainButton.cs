/*
 * Runs the main menu scene as a set of statuses. It keeps the status on screen (now), the one it
 * came from (last) and a back stack of earlier statuses. Change(u) pushes the old status and calls
 * Change(), which turns on the panels for the new one and uses CloseOther to hide the rest; back()
 * pops the stack, or opens the quit dialog when the stack is empty. Clicks reach ButtonClick,
 * which routes them by button name and current status, and KBEngine events registered in Awake
 * feed ship-list updates, ship additions and pop-up texts into this class. LateUpdate picks the
 * first screen one second after load from the scene parameters left behind, then polls for the
 * daily, rank and limited-offer screens and turns cm from drag velocity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using KBEngine;
using Yx.Cs;
using Saber.Constant;
using Saber.Info;
using Yx;
using yX.UI;
using Common;
/// <summary>
/// Awake keeps a single live component in the static instance field and destroys any later one.
/// </summary>
public class MainButton : UIButtonListenner
{
    /// <summary>
    /// Statuses to return to, newest last. Change(u) pushes the status being left, except Start and
    /// pvp_unlock, and removes the new status from the list; back() pops the last entry. It stays
    /// null until Awake creates it, and in low mode it is never created.
    /// </summary>
    private List<MainUIStatus> stack;
    /// <summary>
    /// now is the status on screen. last is the status left by the latest move, and Change() reads
    /// it to undo the Shop_2 ship view.
    /// </summary>
    public MainUIStatus now = MainUIStatus.Start;
    public MainUIStatus last = MainUIStatus.Start;
    public GameObject juhua;
    public GameObject video_reward_panel;
    public GameObject pvp_unlock_panel;
    public GameObject quit_panel;
    public GameObject loading_panel;
    public GameObject main_panel;
    public GameObject daily_panel;
    public GameObject shop_1_panel;
    public GameObject shop_2_panel;
    public GameObject settings_panel;
    public GameObject upgrade_panel;
    public GameObject statement_panel;
    public GameObject limited_panel;
    public GameObject slot_panel;
    public GameObject recharge_1_panel;
    public GameObject recharge_2_panel;
    public GameObject info_panel;
    public GameObject rank_panel;
    public GameObject others_info_panel;
    public GameObject rank_dialog_1;
    public GameObject rank_dialog_2;
    public GameObject register_panel;
    public GameObject level_panel;
    public GameObject rank_bonus_panel;
    public GameObject alone_panel;
    public GameObject level_choose_panel;
    public GameObject ship_info_panel;

    /// <summary>
    /// Ship keys in display order. A key's index plus one is its number in chuans, so ship_ca_01 is
    /// 1, ship_dd_01 is 7 and ship_sp_01 is 16. The first entry is treated as already owned:
    /// add_ship skips it, and Awake falls back to it when no saved list exists.
    /// </summary>
    public static string[] ship_names = new string[]{"ship_ca_01","ship_ca_02","ship_ca_03","ship_ca_04","ship_ca_05","ship_ca_06",
        "ship_dd_01","ship_dd_02","ship_dd_03","ship_dd_04","ship_dd_05",
        "ship_bb_01","ship_bb_02","ship_bb_03","ship_bb_04","ship_sp_01"};
    /// <summary>
    /// Filled by init. refresh and add_ship index it directly, so a key that is not in ship_names
    /// throws KeyNotFoundException.
    /// </summary>
    public Dictionary<string, int> chuans = new Dictionary<string, int>();
    /// <summary>
    /// Called once from Awake, and not in low mode; a second call would throw on the duplicate
    /// Dictionary.Add.
    /// </summary>
    private void init ()
    {
        for (int i = 0; i < ship_names.Length; i++)
        {
            chuans.Add(ship_names[i], i + 1);
        }
    }
    /// <summary>
    /// Handles one newly owned ship. It records the ship as owned, appends it to the saved comma
    /// list and makes it the current ship. It then places one copy of the item template in the all
    /// list, one in the level list when that list exists, and one in the list for the ship's class.
    /// Filtering is switched back to the all list first, so the new ship is in view.
    /// </summary>
    public void add_ship (string chuan)
    {
        // The first ship returns here before anything is recorded, so it is never appended to the
        // saved list by this method and only gets a button through refresh.
        if (chuan.Equals(ship_names[0]))
        {
            //第一次进入 添加了这条ship
            return;
        }
        // The highlighted filter button goes back to its plain sprite and list_all_bu becomes the
        // highlighted one. This is the same swap ButtonClick does for main_filter_ buttons.
        list_bu.target.spriteName = list_bu.normalSprite = "filter_all";
        list_bu = list_all_bu;
        list_bu.normalSprite = "guangxiao_all";
        list_bu.target.spriteName = list_bu.normalSprite = "guangxiao_all";
        // The list panels are only switched while the filter button is active; otherwise
        // on(main_panel) later picks the list from the ending of list_bu's name.
        if (list_bu.gameObject.active)
        {
            PanelOff(ship_list_ca.transform);
            PanelOn(ship_list_all.transform);
            PanelOff(ship_list_dd.transform);
            PanelOff(ship_list_bb.transform);
        }
        Yx.Cs.Singleton<FlurryLogger>.Instance.Ship_Purchase(chuan);
        GameObject button = Instantiate(this.button) as GameObject;
        button.SetActiveRecursive(true);
        // The saved list is read before anything is written. A null read means there is no file
        // yet, and the key then becomes the whole list.
        string names = FileUtils.getInstance().ReadFile("ship_list");
        //变更环境中的记录
        ShipInfo ship = environment.getShip(chuan);
        // have is written and saved only when it changes, so an already owned ship causes no save.
        if (ship.have != 1)
        {
            ship.have = 1;
            ship.save();
        }
        if (names == null)
        {
            names = chuan;
        }
        else
        {
            names = names + "," + chuan;
        }
        FileUtils.getInstance().WriteFile("ship_list", names);
        //以上已经完成了所有的记录
        int num = chuans[chuan];
        string chuan_name = "" + ship.level;
        if (num < 10)
        {
            chuan_name = chuan_name + "_0" + num;
        }
        else
        {
            chuan_name = chuan_name + "" + num;
        }
        button.name = "main_ship_" + chuan_name + "_button";
        // Makes the new ship the current one. NGUIShipItem.num ties the button to the same number.
        environment.Ship = num;
        button.GetComponent<NGUIShipItem>().num = num;
        // Position and scale are reset under the table, and repositionNow asks the UITable to lay
        // out its children again, so the placement set here is only a starting point.
        button.transform.parent = ship_list_all.transform;
        button.transform.localPosition = Vector3.zero;
        button.transform.localScale = Vector3.one;
        ship_list_all.enabled = true;
        ship_list_all.repositionNow = true;
        // The button was activated before num was set, so Unity's own OnEnable ran with the
        // template's num. It is called again here by hand.
        button.GetComponent<NGUIShipItem>().OnEnable();
        // Outside the main page the new button is hidden. On the main page its parent, the
        // all-list table, is made active.
        if (now != MainUIStatus.MainPage)
        {
            button.SetActiveRecursive(false);
        }
        else
        {
            button.transform.parent.gameObject.active = true;
        }
        // When a list's object is inactive, its scroll panel's alpha is set to 0. Each class list
        // below repeats this.
        if (!ship_list_all.transform.gameObject.active)
        {
            ship_list_all.transform.parent.GetComponent<UIPanel>().alpha = 0;
        }
        ship_list_all.show = false;
        this.on(ship_list_all.gameObject);
        // Each copy is cloned from the button made just before it, so it carries the same num and
        // active state. Its UIDragScrollView reference is cleared so it does not keep the scroll
        // view of the list it was cloned from.
        if (level_ship_list != null)
        {
            button = Instantiate(button) as GameObject;
            button.SetActiveRecursive(true);
            button.transform.parent = level_ship_list.transform;
            button.transform.localScale = Vector3.one;
            button.GetComponent<UIDragScrollView>().scrollView = null;
            level_ship_list.enabled = true;
            level_ship_list.repositionNow = true;
            if (!level_ship_list.transform.gameObject.active)
            {
                level_ship_list.transform.parent.GetComponent<UIPanel>().alpha = 0;
            }
            level_ship_list.show = false;
            this.on(level_ship_list.gameObject);
            button.transform.localPosition = Vector3.zero;
        }
        // The class is chosen by substring of the key: ca, dd, or bb and sp, where bb and sp share
        // ship_list_bb. The checks are independent, so a key matching more than one would be
        // placed in each list.
        if (chuan.Contains("ca"))
        {
            if (!ship_list_ca.transform.gameObject.active)
            {
                ship_list_ca.transform.parent.GetComponent<UIPanel>().alpha = 0;
            }
            button = Instantiate(button) as GameObject;
            button.SetActiveRecursive(true);
            button.transform.parent = ship_list_ca.transform;
            button.transform.localScale = Vector3.one;
            ship_list_ca.show = false;
            this.on(ship_list_ca.gameObject);
            button.GetComponent<UIDragScrollView>().scrollView = null;
            ship_list_ca.enabled = true;
            ship_list_ca.repositionNow = true;
            button.transform.localPosition = Vector3.zero;
        }
        if (chuan.Contains("dd"))
        {
            ship_list_dd.show = false;
            this.on(ship_list_dd.gameObject);
            button = Instantiate(button) as GameObject;
            button.SetActiveRecursive(true);
            if (!ship_list_dd.transform.gameObject.active)
            {
                ship_list_dd.transform.parent.GetComponent<UIPanel>().alpha = 0;
            }
            button.transform.parent = ship_list_dd.transform;
            button.transform.localScale = Vector3.one;
            button.GetComponent<UIDragScrollView>().scrollView = null;
            ship_list_dd.enabled = true;
            ship_list_dd.repositionNow = true;
            button.transform.localPosition = Vector3.zero;
        }
        if (chuan.Contains("bb")||chuan.Contains("sp"))
        {
            ship_list_bb.show = false;
            this.on(ship_list_bb.gameObject);
            button = Instantiate(button) as GameObject;
            button.SetActiveRecursive(true);
            if (!ship_list_bb.transform.gameObject.active)
            {
                ship_list_bb.transform.parent.GetComponent<UIPanel>().alpha = 0;
            }
            button.transform.parent = ship_list_bb.transform;
            button.transform.localScale = Vector3.one;
            button.GetComponent<UIDragScrollView>().scrollView = null;
            ship_list_bb.enabled = true;
            ship_list_bb.repositionNow = true;
            button.transform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// Tables of owned ships: all ships, ships by class, and the optional level list. Each table
    /// sits under a parent object that PanelOn and PanelOff toggle.
    /// </summary>
    public UITable ship_list_all;
    public UITable ship_list_ca;
    public UITable ship_list_dd;
    public UITable ship_list_bb;
    public UITable level_ship_list;
    /// <summary>
    /// Template cloned for every ship item. It must carry NGUIShipItem and UIDragScrollView,
    /// because add_ship and refresh fetch both and use them directly.
    /// </summary>
    public GameObject button;
    public PopText pop_text;
    /// <summary>
    /// list_bu is the filter button that is highlighted now, and the ending of its name decides
    /// which ship list on(main_panel) shows. list_all_bu is the button for the all list.
    /// </summary>
    public UIImageButton list_bu, list_all_bu;
    public Color arrow;
    /// <summary>
    /// Set by the shipinfo_quanjing button on Shop_2. While it is true, the next click or back
    /// press clears it and fires move instead of doing anything else.
    /// </summary>
    public bool quanjing;
    public gangkaichuan cc;
    /// <summary>
    /// Shows text for 1.1 seconds. This is also the handler for the PopText event, so its name must
    /// match the string registered in Awake.
    /// </summary>
    public void PopText(string s)
    {
        pop_text.show(s, 1.1f);
    }
    /// <summary>
    /// Same as PopText with a 5 second duration; LateUpdate uses it for the lost-connection notice.
    /// </summary>
    public void PopText2(string s)
    {
        pop_text.show(s,5f);
    }
    /// <summary>
    /// 这是根据配置刷新的chuan
    /// </summary>
    /// <param name="list"></param>
    public void refresh(List<string> list)
    {
        // Rebuilds every ship list from a full key list and saves that list as the comma-separated
        // ship list. Only the count is compared: ship_num starts at -1, so the first non-empty
        // list always runs. A later list of the same length is ignored even if its keys differ,
        // and an empty list never clears anything.
        Transform grid = ship_list_all.transform;
        if (ship_num == list.Count || list.Count <= 0)
        {
            return;
        }
        ship_num = list.Count;
        FileUtils.getInstance().WriteFile("ship_list", string.Join(",", list.ToArray()));
        // Only children with NGUIShipItem are removed, so other objects under a table stay.
        // Unity's Destroy takes effect at the end of the frame, so GetChildCount does not shrink
        // while this loop walks the children by index.
        for (int i = 0; i < grid.GetChildCount(); i++)
        {
            if (grid.GetChild(i).GetComponent<NGUIShipItem>() == null)
            {
                continue;
            }
            Destroy(grid.GetChild(i).gameObject);
        }
        grid = ship_list_bb.transform;
        for (int i = 0; i < grid.GetChildCount(); i++)
        {
            if (grid.GetChild(i).GetComponent<NGUIShipItem>() == null)
            {
                continue;
            }
            Destroy(grid.GetChild(i).gameObject);
        }
        grid = ship_list_dd.transform;
        for (int i = 0; i < grid.GetChildCount(); i++)
        {
            if (grid.GetChild(i).GetComponent<NGUIShipItem>() == null)
            {
                continue;
            }
            Destroy(grid.GetChild(i).gameObject);
        }
        grid = ship_list_ca.transform;
        for (int i = 0; i < grid.GetChildCount(); i++)
        {
            if (grid.GetChild(i).GetComponent<NGUIShipItem>() == null)
            {
                continue;
            }
            Destroy(grid.GetChild(i).gameObject);
        }
        //关卡星级页面选择
        if (level_ship_list != null)
        {
            grid = level_ship_list.transform;
            for (int i = 0; i < grid.GetChildCount(); i++)
            {
                if (grid.GetChild(i).GetComponent<NGUIShipItem>() == null)
                {
                    continue;
                }
                Destroy(grid.GetChild(i).gameObject);
            }
        }
        // Each key gets the same naming and numbering as in add_ship. Unlike add_ship,
        // environment.Ship is not changed here, and the first button keeps the template's active
        // state instead of being shown or hidden by status.
        foreach (String ship in list)
        {
            GameObject button = Instantiate(this.button) as GameObject;
            ShipInfo ship_info = environment.getShip(ship);
            if (ship_info.have != 1)
            {
                ship_info.have = 1;
                ship_info.save();
            }
            int num = chuans[ship];
            string chuan_name = "" + ship_info.level;
            if (num < 10)
            {
                chuan_name = chuan_name + "_0" + num;
            }
            else
            {
                chuan_name = chuan_name + "" + num;
            }
            button.name = "main_ship_" + chuan_name + "_button";
            button.transform.parent = ship_list_all.transform;
            button.transform.localPosition = Vector3.zero;
            button.transform.localScale = Vector3.one;
            button.GetComponent<NGUIShipItem>().num = num;
            button.GetComponent<NGUIShipItem>().OnEnable();
            if(level_ship_list!=null)
            {
                button = Instantiate(button) as GameObject;
                button.SetActiveRecursive(true);
                button.transform.parent = level_ship_list.transform;
                button.GetComponent<UIDragScrollView>().scrollView = null;
                button.transform.localPosition = Vector3.zero;
                button.transform.localScale = Vector3.one;
            }
            if (ship.Contains("ca"))
            {
                button = Instantiate(button) as GameObject;
                button.SetActiveRecursive(true);
                button.transform.parent = ship_list_ca.transform;
                button.GetComponent<UIDragScrollView>().scrollView = null;
                button.transform.localPosition = Vector3.zero;
                button.transform.localScale = Vector3.one;
            }
            if (ship.Contains("dd"))
            {
                button = Instantiate(button) as GameObject;
                button.SetActiveRecursive(true);
                button.transform.parent = ship_list_dd.transform;
                button.GetComponent<UIDragScrollView>().scrollView = null;
                button.transform.localPosition = Vector3.zero;
                button.transform.localScale = Vector3.one;
            }
            if (ship.Contains("bb") || ship.Contains("sp"))
            {
                button = Instantiate(button) as GameObject;
                button.SetActiveRecursive(true);
                button.transform.parent = ship_list_bb.transform;
                button.GetComponent<UIDragScrollView>().scrollView = null;
                button.transform.localPosition = Vector3.zero;
                button.transform.localScale = Vector3.one;
            }
            // OnEnable is called on the last copy made for this key. When no other copy was made,
            // that is the all-list button itself.
            button.GetComponent<NGUIShipItem>().OnEnable();
        }
        
        // The tables are laid out once, after all items are placed, rather than once per item.
        ship_list_ca.enabled = true;
        ship_list_ca.repositionNow = true;
        ship_list_all.enabled = true;
        ship_list_all.repositionNow = true;
        ship_list_dd.enabled = true;
        ship_list_dd.repositionNow = true;
        ship_list_bb.enabled = true;
        ship_list_bb.repositionNow = true;
        if (level_ship_list != null)
        {
            level_ship_list.enabled = true;
            level_ship_list.repositionNow = true;
        }
    }
    /// <summary>
    /// Hooked in Awake to every DragAndPress child that has press set.
    /// </summary>
    void onPress(GameObject t, bool isPressed)
    {
        // A press stops the drift.
        if (isPressed)
        {
            velocity = Vector3.zero;
        }
    }
    /// <summary>
    /// Hooked in Awake to every DragAndPress child that has drag set. Drags add up in velocity, and
    /// LateUpdate clamps that value, applies it to cm and lets it decay.
    /// </summary>
    void onDrag(GameObject t, Vector2 p)
    {
        // The vertical part of a drag turns the pitch (velocity.x), the horizontal part the yaw.
        velocity += new Vector3(p.y, p.x, 0);
    }
    /// <summary>
    /// Shows a panel through the base class. When the panel is main_panel, it also shows the ship
    /// list that matches the ending of list_bu's name (ca, all, bb or dd) and hides the others.
    /// With any other ending the lists are left as they were.
    /// </summary>
    public void on(GameObject g)
    {
        base.on(g);
        if (g == main_panel)
        {
            if (list_bu.name.EndsWith("ca"))
            {
                PanelOn(ship_list_ca.transform);
                PanelOff(ship_list_all.transform);
                PanelOff(ship_list_dd.transform);
                PanelOff(ship_list_bb.transform);
            }
            if (list_bu.name.EndsWith("all"))
            {
                PanelOff(ship_list_ca.transform);
                PanelOn(ship_list_all.transform);
                PanelOff(ship_list_dd.transform);
                PanelOff(ship_list_bb.transform);
            }
            if (list_bu.name.EndsWith("bb"))
            {
                PanelOff(ship_list_ca.transform);
                PanelOff(ship_list_all.transform);
                PanelOff(ship_list_dd.transform);
                PanelOn(ship_list_bb.transform);
            }
            if (list_bu.name.EndsWith("dd"))
            {
                PanelOff(ship_list_ca.transform);
                PanelOff(ship_list_all.transform);
                PanelOn(ship_list_dd.transform);
                PanelOff(ship_list_bb.transform);
            }
        }
    }
    /// <summary>
    /// Handler for the OnVideoReward event. The panel receives its reward type before the status
    /// change shows it.
    /// </summary>
    public void OnVideoReward(int type)
    {
        video_reward_panel.GetComponent<NGUIVideoReward>().On(type);
        Yx.Cs.Singleton<FlurryLogger>.Instance.VideoWatch(type);
        Change(MainUIStatus.VideoReward);
    }
    /// <summary>
    /// Hides the panels that the current status does not use. The four overlays at the top are
    /// always hidden. Each listed status then hides every page except its own, while BuySlot,
    /// MainPage and DailyBonus keep main_panel beneath them. Statuses without a branch, such as
    /// Info or Settings, only lose the overlays. Change() does not call this method for the overlay
    /// statuses VideoReward, pvp_unlock, quit and level_choose, so the page beneath them stays
    /// visible.
    /// </summary>
    private void CloseOther()
    {
        off(video_reward_panel);
        off(level_choose_panel);
        off(quit_panel);
        off(pvp_unlock_panel);
        // BuySlot keeps both main_panel and slot_panel, so the refill dialog appears over the main
        // page.
        if (now == MainUIStatus.BuySlot)
        {
            off(ship_info_panel);
            off(daily_panel);
            off(shop_1_panel);
            off(shop_2_panel);
            off(settings_panel);
            off(upgrade_panel);
            off(statement_panel);
            off(limited_panel);
            off(recharge_1_panel);
            off(recharge_2_panel);
            off(info_panel);
            off(rank_panel);
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2);
            off(register_panel);
            off(level_panel);
            off(rank_bonus_panel);
            off(alone_panel);
        }
        if (now == MainUIStatus.MainPage)
        {
            off(ship_info_panel);
            off(daily_panel);
            off(shop_1_panel);
            off(shop_2_panel);
            off(settings_panel);
            off(upgrade_panel);
            off(statement_panel);
            off(limited_panel);
            off(slot_panel);
            off(recharge_1_panel);
            off(recharge_2_panel);
            off(info_panel);
            off(rank_panel);
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2);
            off(register_panel);
            off(level_panel);
            off(rank_bonus_panel);
            off(alone_panel);
        }
        if (now == MainUIStatus.DailyBonus)
        {
            off(ship_info_panel);
            off(shop_1_panel);
            off(shop_2_panel);
            off(settings_panel);
            off(upgrade_panel);
            off(statement_panel);
            off(limited_panel);
            off(slot_panel);
            off(recharge_1_panel);
            off(recharge_2_panel);
            off(info_panel);
            off(rank_panel);
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2);
            off(register_panel);
            off(level_panel);
            off(rank_bonus_panel);
            off(alone_panel);
        }
        // The shop, recharge, upgrade, statement, rank, register, level and alone pages replace
        // the main page, so their branches turn main_panel off as well.
        if (now == MainUIStatus.Shop_1)
        {
            off(daily_panel);
            off(ship_info_panel);
            off(main_panel);
            off(shop_2_panel);
            off(settings_panel);
            off(upgrade_panel);
            off(statement_panel);
            off(limited_panel);
            off(slot_panel);
            off(recharge_1_panel);
            off(recharge_2_panel);
            off(info_panel);
            off(rank_panel);
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2);
            off(register_panel);
            off(level_panel);
            off(rank_bonus_panel);
            off(alone_panel);
        }
        if (now == MainUIStatus.Shop_2)
        {
            off(daily_panel);
            off(ship_info_panel);
            off(main_panel);
            off(shop_1_panel);
            off(settings_panel);
            off(upgrade_panel);
            off(statement_panel);
            off(limited_panel);
            off(slot_panel);
            off(recharge_1_panel);
            off(recharge_2_panel);
            off(info_panel);
            off(rank_panel);
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2);
            off(register_panel);
            off(level_panel);
            off(rank_bonus_panel);
            off(alone_panel);
        }
		if (now == MainUIStatus.Recharge_1)
		{
            off(daily_panel);
            off(ship_info_panel); 
            off(main_panel);
            off(shop_2_panel);
            off(settings_panel);
            off(upgrade_panel);
            off(statement_panel);
            off(limited_panel); 
            off(slot_panel); 
            off(shop_1_panel);
            off(info_panel);
            off(rank_panel); 
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2); 
            off(register_panel); 
            off(level_panel);
            off(alone_panel);
            off(rank_bonus_panel); 
			off(recharge_2_panel);
		}
		if (now == MainUIStatus.Recharge_2)
		{
            off(daily_panel);
            off(ship_info_panel); 
            off(main_panel);
            off(shop_2_panel);
            off(settings_panel);
            off(upgrade_panel);
            off(statement_panel);
            off(limited_panel); 
            off(slot_panel); 
            off(shop_1_panel);
            off(info_panel);
            off(rank_panel); 
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2); 
            off(register_panel); 
            off(level_panel);
            off(alone_panel);
            off(rank_bonus_panel); 
			off(recharge_1_panel);
		}

		if (now == MainUIStatus.Upgrade)
		{
            off(daily_panel);
            off(main_panel);
            off(ship_info_panel);
            off(shop_2_panel);
            off(settings_panel);
            off(statement_panel);
            off(limited_panel);
            off(slot_panel);
            off(shop_1_panel);
            off(recharge_1_panel);
            off(recharge_2_panel);
            off(info_panel);
            off(rank_panel);
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2);
            off(register_panel);
            off(level_panel);
            off(rank_bonus_panel);
            off(alone_panel);
            off(alone_panel); 
		}
		if (now == MainUIStatus.Statement)
		{
            off(daily_panel);
            off(ship_info_panel);
            off(main_panel);
            off(shop_2_panel);
            off(settings_panel);
            off(upgrade_panel);
            off(limited_panel);
            off(slot_panel);
            off(shop_1_panel);
            off(recharge_1_panel);
            off(recharge_2_panel);
            off(info_panel);
            off(rank_panel);
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2);
            off(register_panel);
            off(level_panel);
            off(rank_bonus_panel);
            off(alone_panel);
        }
        if (now == MainUIStatus.Rank)
        {
            off(daily_panel);
            off(ship_info_panel);
            off(shop_1_panel);
            off(shop_2_panel);
            off(settings_panel);
            off(upgrade_panel);
            off(statement_panel);
            off(limited_panel);
            off(slot_panel);
            off(recharge_1_panel);
            off(recharge_2_panel);
            off(info_panel);
            off(main_panel);
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2);
            off(register_panel);
            off(level_panel);
            off(rank_bonus_panel);
            off(alone_panel);
        }
        if (now == MainUIStatus.Register)
        {
            off(daily_panel);
            off(shop_1_panel);
            off(ship_info_panel);
            off(shop_2_panel);
            off(settings_panel);
            off(upgrade_panel);
            off(statement_panel);
            off(limited_panel);
            off(slot_panel);
            off(recharge_1_panel);
            off(recharge_2_panel);
            off(info_panel);
            off(main_panel);
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2);
            off(rank_panel);
            off(level_panel);
            off(rank_bonus_panel);
            off(alone_panel);
        }
        if (now == MainUIStatus.level)
        {
            off(daily_panel);
            off(shop_1_panel);
            off(ship_info_panel);
            off(shop_2_panel);
            off(settings_panel);
            off(upgrade_panel);
            off(statement_panel);
            off(limited_panel);
            off(slot_panel);
            off(recharge_1_panel);
            off(recharge_2_panel);
            off(info_panel);
            off(main_panel);
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2);
            off(rank_panel);
            off(register_panel);
            off(rank_bonus_panel);
            off(alone_panel);
        }
        if (now == MainUIStatus.AloneEnd)
        {
            off(daily_panel);
            off(shop_1_panel);
            off(ship_info_panel);
            off(shop_2_panel);
            off(settings_panel);
            off(upgrade_panel);
            off(statement_panel);
            off(limited_panel);
            off(slot_panel);
            off(recharge_1_panel);
            off(recharge_2_panel);
            off(info_panel);
            off(main_panel);
            off(others_info_panel);
            off(rank_dialog_1);
            off(rank_dialog_2);
            off(rank_panel);
            off(register_panel);
            off(rank_bonus_panel);
            off(level_panel);
        }
    }
    /// <summary>
    /// The first matching step wins. A showing ad is closed first, a visible loading panel swallows
    /// the press, and the quanjing view is left before the stack is touched.
    /// </summary>
    public void back()
    {
        if (testAndroid.isAdsShowing())
        {
            testAndroid.hideAds();
            return;
        }
        if (loading_panel.active)
            return;
        if (quanjing)
        {
            quanjing = false;
            KBEngine.Event.fireOut("move");
            return;
        }
        if (stack.Count != 0)
        {
            // Leaving the upgrade screen moves the camera back out of the upgrade view.
            if (now == MainUIStatus.Upgrade)
            {
                cm2.move();
            }
            // Popping goes through Change() rather than Change(u), so nothing is pushed. Example:
            // going MainPage, then Shop_1, then Shop_2 leaves the stack as [MainPage, Shop_1].
            // Back sets last to Shop_2 and now to Shop_1, and Change() sees that last is Shop_2
            // and restores the owned ship's model.
            last = now;
            now = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            Change();
        }
        else
        {
            // When the stack is empty, back opens the quit dialog. Change(u) pushes the current
            // status first, so a second back pops it again and CloseOther hides the dialog.
            Change(MainUIStatus.quit);
        }

    }
    /// <summary>
    /// Cache of ship models by number. Each model is loaded once from Resources under Ship_Show and
    /// reused; this class only deactivates models when swapping them and never destroys them.
    /// </summary>
    Dictionary<int, GameObject> shop_ships = new Dictionary<int, GameObject>();
    /// <summary>
    /// 获取展现中的船
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public GameObject getShip(int num)
    {
        // Instantiates the model for num on first use and returns the cached one after that,
        // activating it when it is inactive. ShipChange uses it for the owned ship and the Shop_2
        // case uses it for the shop ship, so both come from the same cache.
        if (!shop_ships.ContainsKey(num))
        {
            shop_ships.Add(num, Instantiate(Resources.Load("Ship_Show/" + num)) as GameObject);
        }
        GameObject g = shop_ships[num];
        if (!g.active)
        {
            g.SetActiveRecursive(true);
        }
        return g;
    }
    /// <summary>
    /// Redraws the screen for now without touching the stack; Change(u) and back() both end here.
    /// Leaving Shop_2 swaps the shop model back for the owned one and clears quanjing and velocity.
    /// </summary>
    public void Change()
    {
        if (last == MainUIStatus.Shop_2)
        {
            shop_ship.SetActiveRecursive(false);
            ship.SetActiveRecursive(true);
            if(environment.High)
            cm2.GetComponent<CameraEffect>().Close();
            quanjing = false;
            velocity = Vector3.zero;
        }
        velocity = Vector3.zero;
        // Only these six statuses show the Android feature view; every other status hides it.
        if (now == MainUIStatus.DailyBonus || now == MainUIStatus.Info ||
            now == MainUIStatus.OthersInfo || now == MainUIStatus.rank_dialog_1 ||
            now == MainUIStatus.rank_dialog_2 || now == MainUIStatus.Settings)
        {
            testAndroid.showFeatureview();
        }
        else
        {
            testAndroid.hideFeatureview();
        }
        switch (now)
        {
            case MainUIStatus.VideoReward:
                on(video_reward_panel);
                off(slot_panel);
                break;
            case MainUIStatus.pvp_unlock:
                on(pvp_unlock_panel);
                break;
            case MainUIStatus.quit:
                on(quit_panel);
                break;
            case MainUIStatus.ship_info:
                on(ship_info_panel);
                break;
            // Playing leaves the menu. The Loading scene receives the name of the next scene
            // through sceneManager parameters, chosen by getHigh.
            case MainUIStatus.Playing:
                {
                    Hashtable table = new Hashtable();
                    if (environment.getHigh())
                    {
                        table.Add("Scene", "cao");
                    }
                    else
                    {
                        table.Add("Scene", "Playing_Low");
                    }
                    sceneManager.SetSceneParams("Loading", table);
                    Application.LoadLevel("Loading");
                    break;
                }
            case MainUIStatus.Shop_1:
                on(shop_1_panel);
                CloseOther();
                break;
            // cm is reset to a yaw of 124 degrees. The owned model is swapped for the shop model
            // only when their numbers differ. The CameraEffect on cm2 is turned on only in high
            // mode for a ship the player does not have.
            case MainUIStatus.Shop_2:
                {
                    velocity = Vector3.zero;
                    cm.eulerAngles = new Vector3(0, 124, 0);
                    if (environment.Ship != environment.shop_ship)
                    {
                        ship.SetActiveRecursive(false);
                        shop_ship = getShip(environment.shop_ship);
                    }
                    if ((environment.getShopShip().have == 0 )&& environment.getHigh())
                    {
                        cm2.GetComponent<CameraEffect>().On();
                    }
                    CloseOther();
                    on(shop_2_panel);
                    cc.juli = 15;
                    break;
                }
            case MainUIStatus.DailyBonus:
                on(main_panel);
                CloseOther();
                on(daily_panel);
                Singleton<FlurryLogger>.Instance.DailyBonus_Open(environment.daily_day);
                break;
            case MainUIStatus.Rank:
                on(rank_panel);
                CloseOther();
                break;
            // The camera and main panel are reset only when main_panel was hidden, so coming back
            // from an overlay keeps the current view.
            case MainUIStatus.MainPage:
                if (!main_panel.active)
                {
                    cm.eulerAngles = new Vector3(0, 124, 0);
                    cc.juli = 15;
                    on(main_panel);
                }
                CloseOther();
                break;
            case MainUIStatus.rank_dialog_1:
                on(rank_dialog_1);
                break;
            case MainUIStatus.rank_dialog_2:
                on(rank_dialog_2);
                break;
            case MainUIStatus.Recharge_1:
                on(recharge_1_panel);
                CloseOther();
                break;
            case MainUIStatus.Recharge_2:
                on(recharge_2_panel);
                CloseOther();
                break;
            case MainUIStatus.BuySlot:
                CloseOther();
                on(slot_panel);
                break;
            // Change(u) has already pushed the status this offer was opened from, so the last
            // stack entry decides which page stays beneath it: main_panel for MainPage,
            // alone_panel for AloneEnd. Clearing Limited_show stops LateUpdate from opening the
            // offer again.
            case MainUIStatus.LimitedOffer:
                off(shop_2_panel);
                off(daily_panel);
                environment.Limited_show = false;
                if (stack[stack.Count - 1] == MainUIStatus.MainPage)
                {
                    on(main_panel);
                }
                if (stack[stack.Count-1] == MainUIStatus.AloneEnd)
                {
                    on(alone_panel);
                }
                on(limited_panel);
                Yx.Cs.Singleton<FlurryLogger>.Instance.LimitedOffer_Open(environment.hour_left);
                break;
            case MainUIStatus.Settings:
                on(settings_panel);
                break;
            case MainUIStatus.Upgrade:
                environment.ChosedSystem = environment.ChosedSystem;
                if (environment.upgrade)
                {
                    environment.UpgradeFirst();
                }
                // Coming back from a screen opened over the upgrade page, the camera is still in the
                // upgrade view.
                if (!cm2.upgrade_view)
                {
                    cm2.move();
                }
                on(upgrade_panel);
                CloseOther();
                break;
            case MainUIStatus.Statement:
                on(statement_panel);
                CloseOther();
                break;
            case MainUIStatus.Info:
                on(info_panel);
                break;
            case MainUIStatus.Register:
                on(register_panel);
                break;
            case MainUIStatus.OthersInfo:
                on(others_info_panel);
                break;
            case MainUIStatus.level:
                on(level_panel);
                CloseOther();
                break;
            case MainUIStatus.level_choose:
                on(level_choose_panel);
                break;
            case MainUIStatus.rank_bonus:
                on(rank_bonus_panel);
                break;
            case MainUIStatus.AloneEnd:
                on(alone_panel);
                CloseOther();
                break;
        }
        // The resource title is refreshed after every redraw, including the Playing case.
        resource.Change();
    }
    
    /// <summary>
    /// Moves to status u, and does nothing when u is already shown. The old status is pushed unless
    /// it is Start or pvp_unlock, so back never returns to the unlock dialog. u is then removed
    /// from the stack so it does not sit below itself. Example: now is Recharge_2 with stack
    /// [MainPage, Shop_2]; Change(Shop_2) pushes Recharge_2 and removes Shop_2, giving [MainPage,
    /// Recharge_2].
    /// </summary>
    public void Change(MainUIStatus u)
    {
        if (now == u)
        {
            return;
        }
        if (now != MainUIStatus.Start && now != MainUIStatus.pvp_unlock)
        {
            stack.Add(now);
        }
        last = now;
        now = u;
        if (stack.Contains(now))
        {
            stack.Remove(now);
        }
        Change();
    }
    /// <summary>
    /// Handler for the onBuySlot event. When it arrives while the refill screen is open, pvp() runs
    /// again and re-checks energy. If energy is still short, its Change(BuySlot) does nothing
    /// because that status is already shown.
    /// </summary>
    public void onBuySlot()
    {
        if (now == MainUIStatus.BuySlot)
        {
            pvp();
        }
    }
    /// <summary>
    /// Handler for the OthersInfo event. The dictionary is not read here; only the status changes.
    /// </summary>
    public void OthersInfo(Dictionary<string, object> infos)
    {
        Change(MainUIStatus.OthersInfo);
    }
    /// <summary>
    /// Checks, in order, before starting a match: level 4 must be complete, the player must be a
    /// connected Account with at least one avatar, the player must be registered, and energy must
    /// be 2 or more. Each failure leads to a message or a screen, except an empty avatar list,
    /// which returns without either. On success the Loading scene receives the match scene name,
    /// and ClientApp is flagged before the load.
    /// </summary>
    void pvp()
    {
        if (environment.getLevel(4).complete != 1)
        {
            PopText("COMPLETE LEVEL 1-4 TO UNLOCK");
            return;
        }
        if (KBEngineApp.app.player() != null && KBEngineApp.app.isConnect() && KBEngineApp.app.player() is Account)
        {
            Account act = (Account)KBEngineApp.app.player();
            if(act.avatar_array==null||act.avatar_array.Count<=0 )
            {
                return;
            }
            if (!act.isRegister())
            {
                Change(MainUIStatus.Register);
                return;
            }
            //进入！~
            if (environment.Energy < 2)
            {
                Change(MainUIStatus.BuySlot);
                return;
            }
            Hashtable table = new Hashtable();
            table.Add("Scene", "ri");
            ClientApp.instance.game = true;
            ClientApp.instance.check_time = -3f;
            sceneManager.SetSceneParams("Loading", table);
            Application.LoadLevel("Loading");
            Singleton<FlurryLogger>.Instance.PVP_Click();
        }
        else
        {
            // The message is sent as a PopText event, which Awake routes back to PopText.
            KBEngine.Event.fireOut("PopText" , "Network connection failed");
        }
    }
    /// <summary>
    /// Handler for the onRegister event: logs, then runs the pvp() checks again.
    /// </summary>
    public void onRegister()
    {
        Singleton<FlurryLogger>.Instance.PVP_Register();
        pvp();
    }
    /// <summary>
    /// The status changes first and the panel gets its values afterwards. LateUpdate's first
    /// rank-bonus check uses the opposite order.
    /// </summary>
    public void onGetRankBonus(int num , int rank)
    {
        Change(MainUIStatus.rank_bonus);
        rank_bonus_panel.GetComponent<NGUIRankBonusPanel>().On(num, rank);
        
    }
    /// <summary>
    /// True when the environment is not in high mode. It is set once in Awake and checked first in
    /// LateUpdate and ButtonClick.
    /// </summary>
    bool low;
    public string name;
    public string password;
    /// <summary>
    /// Order matters here. init fills chuans and the events are registered before the ship lists
    /// are built, because the offline path fires refreshShipList and depends on it reaching
    /// refresh. In low mode the method stops after hiding the quit panel, so chuans, the event
    /// handlers, stack and the ship model are never set up.
    /// </summary>
    public override void Awake()
    {
        // A second MainButton destroys only its own component and leaves the first instance in
        // place.
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
        base.Awake();
        //测试安卓的java文件完整性
        testAndroid.isVideoReady();
        environment = MyEnvironment.GetInstance();
        low = !environment.getHigh();
        if (low)
        {
            quit_panel.SetActiveRecursive(false);
            testAndroid.showAds();
            return;
        }
        init();
        // Events are bound by method name strings, so renaming OnVideoReward, refresh, PopText,
        // add_ship, onBuySlot, OthersInfo or onRegister breaks the binding.
        KBEngine.Event.registerOut("OnVideoReward", this, "OnVideoReward");
        KBEngine.Event.registerOut("refreshShipList", this, "refresh");
        KBEngine.Event.registerOut("PopText", this, "PopText");
        KBEngine.Event.registerOut("add_ship", this, "add_ship");
        KBEngine.Event.registerOut("onBuySlot", this, "onBuySlot");
        KBEngine.Event.registerOut("OthersInfo", this, "OthersInfo");
        KBEngine.Event.registerOut("onRegister", this, "onRegister");
        state = statement_panel.GetComponent<NGUIStatementPanel>();
        foreach (var v in this.GetComponentsInChildren<DragAndPress>())
        {
            //给拖动事件和按住事件添加回调
            if (v.press)
            {
                UIEventListener.Get(v.gameObject).onPress += onPress;
            }
            if (v.drag)
            {
                UIEventListener.Get(v.gameObject).onDrag += onDrag;
            }
        }
        // The model for the current ship is shown now. Later ship changes call ShipChange through
        // onshipchange, and OnDestroy removes that subscription.
        ShipChange(environment.Ship);
        environment.onshipchange += ShipChange;
        flag_info_panel = register_panel.GetComponent<NGUIFlagInfoPanel>();
        stack = new List<MainUIStatus>();
        // Online, the account's list_av supplies the ships. Offline, the saved list is used, or
        // the first ship key when nothing is saved. Empty entries are dropped by the split, so a
        // stray comma in the file adds no blank key.
        if (KBEngineApp.app != null && KBEngineApp.app.isConnect() && KBEngineApp.app.player() != null && KBEngineApp.app.player() is Account)
                refresh((KBEngineApp.app.player() as Account).list_av);
            else
            {
                string names = FileUtils.getInstance().ReadFile("ship_list");
                if (names == null)
                {
                    names = ship_names[0];
                }
                List<string> list = new List<string>(names.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries));
                KBEngine.Event.fireOut("refreshShipList", list);
            }
        on(resource.gameObject);
    }
    public int list_wait_count = 1;
    /// <summary>
    /// Undoes the two hookups made in Awake, so a destroyed menu receives no more ship-change calls
    /// or KBEngine events.
    /// </summary>
    void OnDestroy()
    {
        environment.onshipchange -= ShipChange;
        KBEngine.Event.deregisterOut(this);
    }
    void Start()
    {
    }
    NGUIFlagInfoPanel flag_info_panel;
    MyEnvironment environment;
    public NGUIResourcesTitle resource;
    public Transform cm;
    /// <summary>
    /// Camera drift per axis: x turns the pitch of cm and y turns its yaw. Drags add to it, presses
    /// and Change() zero it, and LateUpdate clamps it and lets it decay.
    /// </summary>
    public Vector3 velocity;
    GameObject ship, shop_ship;
    /// <summary>
    /// Count of keys in the last list that refresh accepted; -1 until the first one.
    /// </summary>
    int ship_num = -1;
    /// <summary>
    /// Returns the size of a with the sign of b, where a zero b counts as positive. Example: (-3,
    /// 5) gives 3 and (3, -5) gives -3.
    /// </summary>
    float tonghao(float a, float b)
    {
        a = Mathf.Abs(a);
        if (b < 0)
            return a * -1;
        return a;
    }
    /// <summary>
    /// Unboxes t as bool; anything other than a boxed bool throws InvalidCastException.
    /// </summary>
    bool getBool(object t)
    {
        return (bool)t;
    }
    /// <summary>
    /// Back handling in low mode: closes a showing ad, otherwise toggles the quit dialog.
    /// </summary>
    public void lowBack()
    {
        if (testAndroid.isAdsShowing())
        {
            testAndroid.hideAds();
            return;
        }
        quit_panel.SetActiveRecursive(!quit_panel.active);
    }
    /// <summary>
    /// Seconds left in the pause after a battle result. During the pause ButtonClick ignores clicks
    /// and LateUpdate returns early; when it runs out, ads are shown.
    /// </summary>
    float wait_time;
    /// <summary>
    /// Time since load, counted up to one second before the first screen appears.
    /// </summary>
    public float start_time;
    /// <summary>
    /// Ignores num and reads environment.Ship instead. It hides the old model, shows the cached
    /// model for the current ship and gives its ShipShow cams to cm2.
    /// </summary>
    void ShipChange(int num)
    {
        if (ship != null)
        {
            ship.SetActiveRecursive(false);
        }
        ship = getShip(environment.Ship);
        cm2.cams = ship.GetComponent<ShipShow>().cams;
    }
    /// <summary>
    /// Each frame in low mode, only Escape is checked. Otherwise the first second after load only
    /// counts time, and when it passes the first screen is chosen. A result pause then holds
    /// everything else. After that, popups are polled, cm is turned and Escape is handled.
    /// </summary>
    void LateUpdate()
    {
        if (low)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                lowBack();
            }
            return;
        }
        if (start_time < 1)
        {
            start_time += Time.deltaTime;
            if (start_time >= 1)
            {
                loading_panel.SetActiveRecursive(false);
                // The parameters left for this scene decide the first screen. No parameters means
                // a plain start on the main page. A dictionary without an alone key goes to the
                // statement page, and one with an alone key goes to the alone page. The parameters
                // are removed once read.
                object obj = sceneManager.GetSceneParams(sceneManager.CurrentSceneName());
                if (obj != null)
                {
                    Dictionary<string, object> alone = obj as Dictionary<string, object>;
                    if (!alone.ContainsKey("alone"))
                    {
                        // The stack is set by hand to [MainPage], so back from the statement page
                        // leads to the main page. last is set to level without any screen change.
                        wait_time = 1;
                        last = MainUIStatus.level;
                        now = MainUIStatus.Statement;
                        stack.Add(MainUIStatus.MainPage);
                        CloseOther();
                        on(statement_panel);
                        sceneManager.RemoveSceneParams(sceneManager.CurrentSceneName());
                        state.Show(alone);
                        // win must be a boxed int. A value above zero plays the win sound;
                        // anything else plays the fail sound.
                        if (((int)alone["win"]) > 0)
                        {
                            SingletonScript<AudioManager>.Instance.Win();
                        }
                        else
                        {
                            SingletonScript<AudioManager>.Instance.Fail();
                        }
                    }
                    else
                    {
                        // The stack becomes [MainPage, level], so back from this page goes to the
                        // level page and then to the main page. Input is held for 2 seconds after
                        // a win and 1 second after a loss.
                        wait_time = 1;
                        last = MainUIStatus.MainPage;
                        now = MainUIStatus.AloneEnd;
                        stack.Add(MainUIStatus.MainPage);
                        stack.Add(MainUIStatus.level);
                        CloseOther();
                        off(alone_panel);
                        alone_panel.GetComponent<NGUIAlonePanel>().setInfo(alone);
                        if (getBool(alone["1"]))
                        {
                            SingletonScript<AudioManager>.Instance.Win();
                            wait_time = 2f;
                        }
                        else
                        {
                            SingletonScript<AudioManager>.Instance.Fail();
                            wait_time = 1f;
                        }
                        on(alone_panel);
                        // When pvp_yindao is set and level 4 is complete, PvpYindao runs and the
                        // unlock dialog opens over this page.
                        if (environment.pvp_yindao && environment.getLevel(4).complete == 1)
                        {
                            environment.PvpYindao();
                            Change(MainUIStatus.pvp_unlock);
                        }
                        sceneManager.RemoveSceneParams(sceneManager.CurrentSceneName());
                    }
                }
                else
                {
                    // With no parameters, last and now are set directly instead of through
                    // Change(u), so the stack stays empty and the first back opens the quit
                    // dialog.
                    testAndroid.showAds();//主界面出现时显示广告
                    
                    last = now = MainUIStatus.MainPage;
                    CloseOther();
                    on(main_panel);
                    PanelOn(ship_list_all.transform);
                    PanelOff(ship_list_dd.transform);
                    PanelOff(ship_list_bb.transform);
                    PanelOff(ship_list_ca.transform);
                }
                resource.Change();
            }
            return;
        }
        if (wait_time > 0)
        {
            wait_time -= Time.deltaTime;
            if (wait_time <= 0)
            {
                testAndroid.showAds();
            }
            
            return;
        }
        // Rank bonus opens only from the main page. xianshiRankBonus must return at least two
        // values, which become the panel's two arguments.
        if (environment.RankBonus && now == MainUIStatus.MainPage)
        {
            int[] s = environment.xianshiRankBonus();
            rank_bonus_panel.GetComponent<NGUIRankBonusPanel>().On(s[0], s[1]);
            Change(MainUIStatus.rank_bonus);
        }
        // DisableConnect is cleared as soon as it is reported, so each time it is set the 5-second
        // message shows once.
        if (environment.DisableConnect)
        {
            environment.DisableConnect = false;
            PopText2("Network connection failed!");
        }

        // The daily bonus and the limited offer need a connected Account and also wait for a given
        // page, so they open only after other screens are closed.
        if (KBEngineApp.app.isConnect() && KBEngineApp.app.player() != null && KBEngineApp.app.player() is Account)
        {
            Account act = KBEngineApp.app.player() as Account;
            // daily_show is set only when the screen actually opens, so a pending bonus waits
            // until the player is on the main page.
            if (!environment.daily_show && act.daily() && !environment.Freshman)
            {
                if (now == MainUIStatus.MainPage)
                {
                    Change(MainUIStatus.DailyBonus);
                    environment.daily_show = true;
                }
            }
            if (environment.Limited_show)
            {
                // Both properties must hold boxed doubles. The offer shows while fewer than 2 days
                // (172800 seconds) have passed since limited_offer_time, counted in whole minutes.
                // For example, 3600 seconds passed gives (172800 - 3600) / 60 = 2820 and opens it,
                // while 172790 seconds gives 10 / 60 = 0 and does not.
                double end_time = (double)act.getDefinedProperty("limited_offer_time");
                double now_time = (double)act.getDefinedProperty("now_time");
                if (end_time > 0)
                {
                    if (now == MainUIStatus.MainPage || now == MainUIStatus.AloneEnd)
                    {
                        int rest_time = (int)(now_time - end_time);
                        rest_time = (2 * 24 * 3600 - rest_time) / 60;
                        if (rest_time > 0)
                        {
                            Change(MainUIStatus.LimitedOffer);
                        }
                    }
                }
            }
        }
        // Drift runs while the length of velocity is over 1. Below that, cm stays still and the
        // small remainder stays in velocity.
        if (velocity.sqrMagnitude > 1)
        {

            // Each component is first held within ±90. The turn rate is then capped at 10 for
            // pitch and 15 for yaw and doubled, so cm turns at most 20 degrees per second up or
            // down and 30 degrees per second sideways.
            if (velocity.x > 90)
            {
                velocity.x = 90;
            }
            if (velocity.y > 90)
            {
                velocity.y = 90;
            }
            if (velocity.x < -90)
            {
                velocity.x = -90;
            }
            if (velocity.y < -90)
            {
                velocity.y = -90;
            }
            Vector3 turn = Vector3.zero;
            turn.y = Mathf.Clamp(velocity.x, -10f, 10f);
            turn.x = Mathf.Clamp(velocity.y, -15f, 15f);
            Vector3 e = cm.eulerAngles + new Vector3(-turn.y * 2f, turn.x * 2f, 0) * Time.deltaTime;
            // eulerAngles reports pitch in the range 0 to 360, so values above 90 are shifted down
            // by 360 to give a signed pitch (350 becomes -10). The result is then held between -8
            // and 50 degrees.
            while (e.x > 90)
            {
                e.x -= 360;
            }
            if (e.x > 50)
            {
                e.x = 50;
            }
            if (e.x < -8f)
            {
                e.x = -8f;
            }
            cm.eulerAngles = e;
            // Decay: Lerp with t = |v|/180 gives |v|·Δt for each component (v is at most 90, so t
            // stays between 0 and 1), and tonghao gives it the sign of v. Each part therefore
            // shrinks by its own size times the frame time. At 60 frames per second, a pitch
            // velocity of 90 drops by 1.5 in one frame.
            velocity -= new Vector3(tonghao(Mathf.Lerp(0, 180 * Time.deltaTime, Mathf.Abs(velocity.x) / 180), velocity.x),
            tonghao(Mathf.Lerp(0, 180 * Time.deltaTime, Mathf.Abs(velocity.y) / 180), velocity.y), 0);
        }
        if (environment.RankBonus && now == MainUIStatus.MainPage)
        {
            int[] s = environment.xianshiRankBonus();
            onGetRankBonus(s[0], s[1]);
        }
        // Escape acts like the back button. It is ignored while juhua is active or within 0.1
        // seconds of the last accepted click, and it shares button_click_time with ButtonClick.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(juhua.active)
            {
                return;
            }
            if (Time.time - button_click_time < 0.1)
                return;
            SingletonScript<AudioManager>.Instance.click();
            button_click_time = Time.time;
            back();
        }
    }
    NGUIStatementPanel state;
    /// <summary>
    /// Lists are shown and hidden through their parent object, which holds the UIPanel, not through
    /// the table itself.
    /// </summary>
    private void PanelOff(Transform t)
    {
        off(t.parent.gameObject);
    }
    private void PanelOn(Transform t)
    {
        on(t.parent.gameObject);
    }
    public static MainButton instance;
    /// <summary>
    /// Time.time of the last accepted click or Escape press; both paths reject a new one within 0.1
    /// seconds.
    /// </summary>
    float button_click_time;
    public UpgradeCm cm2;
    /// <summary>
    /// 返回true时即终止父类点击事件
    /// </summary>
    /// <param name="button"></param>
    /// <returns></returns>
    public override bool ButtonClick(UIEvent button)
    {
        // Routes a click by button name and current status, and the first match wins. Checks near
        // the top therefore override the status blocks; for example, any name containing back or
        // close goes to back(). In low mode only the four names below are handled, and anything
        // else falls through to the full routing. False is returned only on the main page with no
        // match, or in statuses with no block here, such as Info, Settings or the rank dialogs.
        if (low)
        {
            #region 回调接口
            if (button.name.Contains("more"))
            {
                testAndroid.MoreGame();
                return true;
            }
            if (button.name.Equals("quit_yes"))
            {
                testAndroid.Exit();
                return true;
            }
            if (button.name.Contains("back") || button.name.Contains("close"))
            {
                lowBack();
                return true;
            }
            if (button.name.Contains("battle"))
            {
                Hashtable table = new Hashtable();
                table.Add("Scene", "low_play");
                sceneManager.SetSceneParams("Loading", table);
                Application.LoadLevel("Loading");
                Singleton<FlurryLogger>.Instance.Level_Play_Replay(-1);
                return true;
            }
            #endregion
        }
        // Clicks are dropped while juhua is active, during the result pause, while loading, or
        // within 0.1 seconds of the last accepted click.
        if (juhua.active || wait_time > 0) return true;
        if (loading_panel.active)
            return true;
        if (Time.time - button_click_time < 0.1)
            return true;
        // The video, quit_yes and more buttons return before the click sound plays and before the
        // debounce time is updated. main_ads shows an ad and then keeps routing. VideoType records
        // whether the video was requested from the refill screen (1) or from anywhere else (0).
        if(button.name.Contains("video"))
        {
            //显示广告
            if (now == MainUIStatus.BuySlot)
            {
                environment.VideoType = 1;
            }
            else
            {
                environment.VideoType = 0;
            }
            testAndroid.ShowVideo();
            
            return true;
        }
        if(button.name.Equals("main_ads"))
        {
            testAndroid.showAds();
        }
        if (button.name.Equals("quit_yes"))
        {
            testAndroid.Exit();
            return true;
        }
        if (button.name.Contains("more"))
        {
            testAndroid.MoreGame();
            return true;
        }
        SingletonScript<AudioManager>.Instance.click();
        button_click_time = Time.time;
        if (button.name.Contains("back") || button.name.Contains("close"))
        {
            back();
            return true;
        }
        #region 开启pvp
        // On the unlock dialog, a pvp button closes it and runs pvp(). Other clicks there reach
        // the end of the method and return false.
        if (now == MainUIStatus.pvp_unlock && button.name.Contains("pvp"))
        {
            off(pvp_unlock_panel);
            pvp();
            return true;
        }
        #endregion
        #region 跳往充值界面货币场景
        if (button.name.Contains("main_money_1"))
        {
            Change(MainUIStatus.Recharge_1);
            Singleton<FlurryLogger>.Instance.Coins_Open("Shop");
            return true;
        }
        if (button.name.Contains("main_money_2"))
        {
            Change(MainUIStatus.Recharge_2);
            Singleton<FlurryLogger>.Instance.Golds_Open("Shop");
            return true;
        }
        // The refill screen opens only when online and when energy is below 10.
        if (button.name.Equals("energy_bg"))
        {
            if (KBEngineApp.app.player() != null && KBEngineApp.app.isConnect() && KBEngineApp.app.player() is Account)
            {
                if (environment.Energy < 10)
                {
                    Change(MainUIStatus.BuySlot);
                }
                else
                {
                    KBEngine.Event.fireOut("PopText", "Fuel is already filled!");
                }
            }
            else
            {
                KBEngine.Event.fireOut("PopText", "Network connection failed!");
            }
            return true;
        }
        #endregion
        if (button.name.Equals("info_button"))//个人信息按钮
        {
            Change(MainUIStatus.Info);
            return true;
        }
        if (button.name.Contains("setting"))//设置按钮
        {
            Change(MainUIStatus.Settings);
            return true;
        }
        // Shop buttons are ignored while Shop_2 is open, so they do not jump back to the ship
        // grid.
        if (button.name.Equals("main_shop_button") || button.name.Equals("zzz_maichuan"))//点击购物
        {
            if (now != MainUIStatus.Shop_2)
            {
                Change(MainUIStatus.Shop_1);
            }
            return true;
        }
        #region 船详情
        // Every click in Shop_2 is consumed. While quanjing is set, any click only leaves that
        // view.
        if (now == MainUIStatus.Shop_2)
        {
            if (quanjing)
            {
                quanjing = false;
                KBEngine.Event.fireOut("move");
                return true;
            }
            if (button.name.Equals("shipinfo_quanjing"))
            {
                KBEngine.Event.fireOut("move");
                quanjing = true;
                return true;
            }



            // Buying with Cash_2 passes 1 to buyShip and buying with Cash_1 passes 0. When the
            // player is short, the matching recharge page opens with a message.
            if (button.name.Equals("ship_jinbi_button"))//用钻石购买
            {
                if (KBEngineApp.app.player() == null || !KBEngineApp.app.isConnect() || !(KBEngineApp.app.player() is KBEngine.Account))
                {
                    KBEngine.Event.fireOut("PopText", "Network connection failed!");
                    return true;
                }
                //还有钻石
                Account act = (Account)KBEngineApp.app.player();
                ShipInfo s = environment.getShopShip();
                if (s.cost_diamond <= environment.Cash_2)
                {
                    act.buyShip(s.key, 1);
                }
                else
                {
                    Singleton<FlurryLogger>.Instance.Golds_Open("BuyShip");
                    Change(MainUIStatus.Recharge_2);
                    KBEngine.Event.fireOut("PopText", "Don't have enough gold.");
                }
                return true;
            }
            // When offline, the silver button does nothing and shows no message.
            if (button.name.Equals("ship_yinbi_button"))//用银币购买
            {
                //还有金币
                if (KBEngineApp.app.player() == null || !KBEngineApp.app.isConnect() || !(KBEngineApp.app.player() is KBEngine.Account))
                {
                    return true;
                }
                Account act = (Account)KBEngineApp.app.player();
                ShipInfo s = environment.getShopShip();
                if (s.cost_cash <= environment.Cash_1)
                {
                    act.buyShip(s.key, 0);
                }
                else
                {
                    Singleton<FlurryLogger>.Instance.Coins_Open("BuyShip");
                    Change(MainUIStatus.Recharge_1);
                    KBEngine.Event.fireOut("PopText", "Don't have enough silver.");
                }
                return true;
            }
            return true;

        }
        #endregion
        #region 排行
        if (now == MainUIStatus.Rank)
        {
            if (button.GetComponent<NGUIRankItem>() != null)
            {
                button.GetComponent<NGUIRankItem>().click();
                return true;
            }
            if (button.name.Equals("current_rank_button"))
            {
                Change(MainUIStatus.rank_dialog_1);
                return true;
            }
            if (button.name.Equals("rank_tishi_button"))
            {
                Change(MainUIStatus.rank_dialog_2);
                return true;
            }
            return true;
        }
        #endregion
        #region 购船页面
        // A shop item runs its own click and then opens Shop_2.
        if (now == MainUIStatus.Shop_1)
        {
            if (button.GetComponent<NGUIShopItem>() != null)
            {
                button.GetComponent<NGUIShopItem>().click();
                Change(MainUIStatus.Shop_2);
            }
            if (button.name.Equals("ship_info_button"))
            {
                Change(MainUIStatus.ship_info);
            }
            return true;
        }
        #endregion
        #region 注册用户
        // On the register page, left and right are matched as substrings of the button name.
        if(now==MainUIStatus.Register)
        {
            //4个国家选择左右
            if(button.name.Equals("flag_select_button"))
            {
                flag_info_panel.showFlag();
                return true;
            }
            if(button.name.Contains("left"))
            {
                flag_info_panel.flagLeft();
                return true;
            }
            if (button.name.Contains("right"))
            {
                flag_info_panel.flagRight();
                return true;
            }
            if(button.name.Equals("confirm_button"))
            {
                flag_info_panel.register();
                return true;
            }
            if(button.name.Equals("name_input"))
            {
                flag_info_panel.InputName();
                return true;
            }
            return true;
        }
        #endregion
        #region 升级页面
        if (now == MainUIStatus.Upgrade)
        {
            if (button.GetComponent<NGUIUpgradeItem>() != null)
            {
                button.GetComponent<NGUIUpgradeItem>().OnClick();
            }
            // The chosen system's level indexes up_price_list, so level 2 costs up_price_list[2]
            // silver. The network check comes before the level cap, and a level of 4 or more is
            // ignored.
            if (button.name.Equals("upgrade_button"))
            {
                ShipInfo s = environment.getShip();
                int now_level = s.ship_level[environment.ChosedSystem];
                //check net
                if (KBEngineApp.app.player() == null || !KBEngineApp.app.isConnect())
                {
                    KBEngine.Event.fireOut("PopText", "Network connection failed!");
                    return true;
                }
                if (now_level >= 4)
                {
                    return true;
                }
                if (environment.Cash_1 < s.up_price_list[now_level])
                {
                    Singleton<FlurryLogger>.Instance.Coins_Open("Upgrade");
                    Change(MainUIStatus.Recharge_1);
                    KBEngine.Event.fireOut("PopText", "Don't have enough silver.");
                    return true;
                }
                Account act = (Account)KBEngineApp.app.player();
                act.updateShip(environment.Ship, environment.ChosedSystem);
            }
            return true;
        }
        #endregion
        #region 充能页面
        if (now == MainUIStatus.BuySlot)
        {
            if (button.name.Equals("refill_button"))
            {
                // The refill costs one Cash_2 for each missing energy point up to 10, so at 7
                // energy it needs 3. When affordable, juhua is raised and buyEnergy is called on
                // the player's base entity.
                if (environment.Cash_2 >= (10 - environment.Energy))
                {
                    KBEngine.Event.fireOut("juhua", true);
                    KBEngineApp.app.player().baseCall("buyEnergy");
                }
                else
                {
                    Singleton<FlurryLogger>.Instance.Coins_Open("BuySlot");
                    Change(MainUIStatus.Recharge_2);
                    KBEngine.Event.fireOut("PopText", "Don't have enough gold.");
                    return true;
                }
                return true;
            }
            return true;
        }
        #endregion
        #region 获取每日奖励按钮
        if (now == MainUIStatus.DailyBonus)
        {
            if (button.name.Equals("get_daily_bonus"))
            {
                KBEngineApp.app.player().baseCall("getDailyBonus");
                KBEngine.Event.fireOut("juhua", true);
                return true;
            }
            if (button.name.Equals("chakan_Ship"))
            {
                environment.shop_ship = 7;
                Change(MainUIStatus.Shop_2);
                return true;
            }
            return true;
        }
        #endregion
        #region 进入战斗初始化
        if (now == MainUIStatus.level)
        {
            if (button.name.Equals("mission_start_button"))
            {
                Change(MainUIStatus.Playing);
                return true;
            }
            // The arrows move through scenes 0 to 9 and set Level to the first of that scene's
            // block of four: scene 0 gives 1, scene 2 gives 9.
            if (button.name.Equals("left_arrow"))
            {
                if (environment.scene <= 0)
                {
                    return true;
                }
                environment.scene--;
                environment.Level = environment.scene * 4 + 1;
                return true;
            }
            if (button.name.Equals("right_arrow"))
            {
                if (environment.scene >= 9)
                {
                    return true;
                }
                environment.scene++;
                environment.Level = environment.scene * 4 + 1;
                return true;
            }
            if (button.name.Equals("level_button"))
            {
                button.transform.parent.GetComponent<NGUILevelItem>().click();
                return true;
            }
            // When the level has a ship string, that ship's model number is shown in Shop_2;
            // otherwise the ship choice dialog opens.
            if (button.name.Equals("mission_ship_info"))
            {
                if (environment.getLevel().ship.Length > 0)
                {
                    environment.shop_ship = MyUtil.getNum(environment.getAloneShip(environment.getLevel().ship).modelID);
                    Change(MainUIStatus.Shop_2);
                    return true;
                }
                else
                {
                    Change(MainUIStatus.level_choose);
                    return true;
                }
            }
            return true;
        }
        #endregion
        #region 声明界面
        if (now == MainUIStatus.Statement)
        {
            if (button.name.Contains("pvp"))
            {
                pvp();
                return true;
            }
            return true;
        }
        #endregion
        if (now == MainUIStatus.AloneEnd)
        {
            if (button.name.Equals("battle_button"))
            {
                alone_panel.GetComponent<NGUIAlonePanel>().nextBattle();
                return true;
            }
            return true;
        }
        if (now == MainUIStatus.Recharge_1 || now == MainUIStatus.Recharge_2)
        {
            // The purchase item is read from the clicked object's parent, as the level item is for
            // level_button.
            if (button.name.Contains("purchase_bg"))
            {
                button.transform.parent.GetComponent<NGUIPurchaseItem>().purchase();
                return true;
            }
            return true;
        }
        #region 初始状态进入战斗
        // Choosing a ship in the dialog runs the item's Click and then back(), which returns to
        // the page beneath the dialog.
        if (now == MainUIStatus.level_choose)
        {
            if (button.GetComponent<NGUIShipItem>() != null)
            {
                button.GetComponent<NGUIShipItem>().Click();
                back();
                return true;
            }
            return true;
        }
        #endregion
        #region 本次活动
        if (now == MainUIStatus.LimitedOffer)
        {
            if (button.name.Contains("show"))
            {
                environment.shop_ship = 16;
                Change(MainUIStatus.Shop_2);
                return true;
            }
            if (button.name.Contains("buy"))
            {
                testAndroid.purchase(12);
                KBEngine.Event.fireOut("juhua", true);
                return true;
            }
            return true;
        }
        #endregion
        // For Freshman players, both pvp and battle load the freshman scene directly, skipping
        // pvp() and the level page.
        if (now == MainUIStatus.MainPage)
        {
            #region 本次活动按钮
            if (button.name.Equals("limited_offer_button_bg"))
            {
                if (KBEngineApp.app.player() != null && KBEngineApp.app.isConnect())
                {
                    Change(MainUIStatus.LimitedOffer);
                }
                else
                {
                    KBEngine.Event.fireOut("PopText", "Network connection failed!");
                }
                return true;
            }
            #endregion
            #region 排名页面
            if (button.name.Equals("main_rank_button"))
            {
                if (KBEngineApp.app.player() != null && KBEngineApp.app.isConnect())
                {
                    Change(MainUIStatus.Rank);
                }
                else
                {
                    KBEngine.Event.fireOut("PopText", "Network connection failed!");
                }
                return true;
            }
            #endregion
            #region 初始页面 进入战斗
            if (button.name.Contains("pvp"))
            {
                if (environment.Freshman)
                {
                    Hashtable table = new Hashtable();
                    table.Add("Scene", "freshman");
                    sceneManager.SetSceneParams("Loading", table);
                    Application.LoadLevel("Loading");
                    return true;
                }
                pvp();
                return true;
            }
            if (button.GetComponent<NGUIShipItem>() != null)
            {
                button.GetComponent<NGUIShipItem>().Click();
                return true;
            }
            if (button.name.Contains("more"))
            {
                testAndroid.MoreGame();
                return true;
            }
            if (button.name.Contains("upgrade"))
            {
                Change(MainUIStatus.Upgrade);
                return true;
            }
            if (button.name.Contains("battle"))
            {
                if (environment.Freshman)
                {
                    Hashtable table = new Hashtable();
                    table.Add("Scene", "freshman");
                    sceneManager.SetSceneParams("Loading", table);
                    Application.LoadLevel("Loading");
                }
                else
                {
                    Change(MainUIStatus.level);
                }
                Singleton<FlurryLogger>.Instance.Level_Click();
                return true;
            }
            #endregion
            #region 初始页面 进入每日奖励
            if (button.name.Contains("daily_button"))
            {

                if (KBEngineApp.app.player() != null && KBEngineApp.app.isConnect())
                {
                    Change(MainUIStatus.DailyBonus);
                }
                else
                {
                    KBEngine.Event.fireOut("PopText", "Network connection failed!");
                }
                return true;
            }
            #endregion
            #region 船类型按钮
            // Clicking the filter that is already highlighted does nothing. Otherwise the sprites
            // are swapped and the list matching the ending of the button's name is shown.
            // on(main_panel) later restores the same choice from list_bu.
            if (button.name.Contains("main_filter_"))
            {
                if (list_bu.gameObject == button.gameObject)
                    return true;
                list_bu.target.spriteName = list_bu.normalSprite = "filter_all";
                list_bu = button.GetComponent<UIImageButton>();
                list_bu.normalSprite = "guangxiao_all";
                list_bu.target.spriteName = list_bu.normalSprite = "guangxiao_all";
                if (button.name.EndsWith("ca"))
                {
                    PanelOn(ship_list_ca.transform);
                    PanelOff(ship_list_all.transform);
                    PanelOff(ship_list_dd.transform);
                    PanelOff(ship_list_bb.transform);
                }
                if (button.name.EndsWith("all"))
                {
                    PanelOff(ship_list_ca.transform);
                    PanelOn(ship_list_all.transform);
                    PanelOff(ship_list_dd.transform);
                    PanelOff(ship_list_bb.transform);
                }
                if (button.name.EndsWith("bb"))
                {
                    PanelOff(ship_list_ca.transform);
                    PanelOff(ship_list_all.transform);
                    PanelOff(ship_list_dd.transform);
                    PanelOn(ship_list_bb.transform);
                }
                if (button.name.EndsWith("dd"))
                {
                    PanelOff(ship_list_ca.transform);
                    PanelOff(ship_list_all.transform);
                    PanelOn(ship_list_dd.transform);
                    PanelOff(ship_list_bb.transform);
                }
                return true;
            }
            #endregion
            return false;
        }
        return false;
    }
}
