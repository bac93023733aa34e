// The host: does Unity's part for the menu scene and no more. It builds the scene in code, wired as the
// editor wires it, wakes it, runs its frames and carries out the typed commands that the README lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using KBEngine;
using Common;
using yX.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Keeps the scene it builds in menu, the account that logins send, and whether logins are wanted;
/// Run takes one command line at a time, and most commands need start to have built the scene
/// first, since menu stays null until then.
/// </summary>
public class Host
{
    /// <summary>
    /// Assigned in Build, so until a start command runs, any command that reads it fails with a
    /// NullReferenceException, such as state.
    /// </summary>
    public MainButton menu;
    /// <summary>The account that the server stand-in logs in: it has the first ship and one avatar.</summary>
    public readonly Account account = new Account { list_av = new List<string> { "ship_ca_01" }, avatar_array = new List<string> { "avatar_1" } };
    /// <summary>
    /// Remembered so that Start can log in once the client exists; an online command given before
    /// start only sets this flag.
    /// </summary>
    bool online;

    /// <summary>The buttons of each panel, named as MainButton compares them.</summary>
    static readonly Dictionary<string, string> buttons = new Dictionary<string, string>
    {
        { "main_panel", "main_shop_button main_rank_button main_pvp_button main_battle_button main_upgrade_button main_daily_button limited_offer_button_bg info_button main_setting_button main_more_button main_ads main_video_button" },
        { "quit_panel", "quit_yes quit_close" },
        { "video_reward_panel", "video_reward_close" },
        { "pvp_unlock_panel", "pvp_unlock_button pvp_unlock_close" },
        { "daily_panel", "get_daily_bonus chakan_Ship daily_close" },
        { "shop_1_panel", "ship_info_button shop_1_back" },
        { "shop_2_panel", "shipinfo_quanjing ship_jinbi_button ship_yinbi_button shop_2_back" },
        { "settings_panel", "settings_close" },
        { "upgrade_panel", "upgrade_button upgrade_back" },
        { "statement_panel", "statement_pvp_button statement_back" },
        { "limited_panel", "limited_show limited_buy limited_close" },
        { "slot_panel", "refill_button slot_video_button slot_close" },
        { "recharge_1_panel", "recharge_1_back" },
        { "recharge_2_panel", "recharge_2_back" },
        { "info_panel", "info_back" },
        { "rank_panel", "current_rank_button rank_tishi_button rank_back" },
        { "others_info_panel", "others_info_back" },
        { "rank_dialog_1", "rank_dialog_1_close" },
        { "rank_dialog_2", "rank_dialog_2_close" },
        { "register_panel", "flag_select_button flag_left flag_right confirm_button register_back" },
        { "level_panel", "left_arrow right_arrow mission_ship_info mission_start_button level_back" },
        { "rank_bonus_panel", "rank_bonus_close" },
        { "alone_panel", "battle_button alone_back" },
        { "level_choose_panel", "level_choose_close" },
        { "ship_info_panel", "ship_info_close" },
    };

    /// <summary>
    /// The data path is set before anything else, so every FileUtils read and write goes under
    /// dataDir, including MyEnvironment's first reads of ship, upgrade and pvp_yindao. The level
    /// name "Main" is the key that the after command stores its scene params under.
    /// </summary>
    public Host(string dataDir)
    {
        Application.persistentDataPath = dataDir;
        Application.loadedLevelName = "Main";
    }

    /// <summary>
    /// Splits on single spaces: w[0] is the command, w[1] its target and rest the words from the
    /// third on, so "file ship 7" writes "7" to the file ship. A missing word throws
    /// IndexOutOfRangeException, and an unknown command throws ArgumentException.
    /// </summary>
    public void Run(string line)
    {
        string[] w = line.Split(' ');
        // Two spaces in a row give an empty word and shift the rest, so "prop  Cash_1 5" targets
        // the empty name.
        string rest = string.Join(" ", w.Skip(2));
        switch (w[0])
        {
            // A file written before anything creates MyEnvironment is what its constructor reads
            // back, so "file upgrade 0" given before start clears that guide.
            case "file": FileUtils.getInstance().WriteFile(w[1], rest); break;
            case "after":
                // "after pvp 1" stores {win: 1}, as a pvp result read by NGUIStatementPanel; any
                // other second word stores a solo result, so "after alone true" gives {alone:
                // true, "1": true}. A third word that does not parse throws FormatException.
                sceneManager.SetSceneParams(Application.loadedLevelName, w[1] == "pvp"
                    ? new Dictionary<string, object> { { "win", int.Parse(w[2]) } }
                    : new Dictionary<string, object> { { "alone", true }, { "1", bool.Parse(w[2]) } });
                break;
            // "start low" sets High to false; any other second word, or none, keeps it true.
            case "start": Start(w.Length > 1 && w[1] == "low"); break;
            case "online":
                online = true;
                // When KBEngineApp.app is still null, only the flag is set, and Start logs in
                // later.
                if (KBEngineApp.app != null) KBEngineApp.app.login(account);
                break;
            case "offline":
                online = false;
                if (KBEngineApp.app != null) KBEngineApp.app.disconnect();
                break;
            case "prop": Prop(w[1], rest); break;
            case "set": Set(w[1], rest); break;
            case "fire": Fire(w[1], rest); break;
            // Runs the given number of frames; zero or a negative count runs none.
            case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Engine.Frame(); break;
            // Find throws when no object has the name; otherwise the message goes to that object's
            // components.
            case "click": Find(w[1]).SendMessage("OnClick"); break;
            case "press": Find(w[1]).SendMessage("OnPress", true); break;
            // The two deltas parse with the invariant culture, so "drag drag_area 10.5 -3" needs a
            // dot as the decimal mark.
            case "drag": Find(w[1]).SendMessage("OnDrag", new Vector2(float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture))); break;
            case "escape":
                // The key is added and then one frame runs, so the press is handled within this
                // same command.
                Input.keysDown.Add(KeyCode.Escape);
                Engine.Frame();
                break;
            // Substring(5) drops "type " and keeps the rest of the line as typed, inner spaces
            // included; First throws InvalidOperationException when no UIInput is selected.
            case "type": Object.FindObjectsOfType<UIInput>().First(i => i.isSelected).value = line.Substring(5); break;
            case "state": State(); break;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }

    /// <summary>
    /// Wraps GameObject.Find so that a name that finds nothing throws an ArgumentException that
    /// names it, instead of returning null to SendMessage.
    /// </summary>
    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("no active object " + name);
        return go;
    }

    /// <summary>
    /// list_av and avatar_array take comma lists with empty entries dropped: "a,,b" gives [a, b],
    /// and an empty value gives an empty list. Any other name goes to definedProperties as a double
    /// when it parses, else as text. Account.daily casts now_time and daily_time to double, so
    /// those two must be given as numbers: now_time 172800 and daily_time 86399 give days 2 and 0,
    /// so daily is true.
    /// </summary>
    void Prop(string name, string value)
    {
        List<string> list = value.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        double number;
        if (name == "list_av") account.list_av = list;
        else if (name == "avatar_array") account.avatar_array = list;
        else account.definedProperties[name] = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : value;
    }

    /// <summary>
    /// Looks up a public field by name, then a property, and converts the text to that member's
    /// type with the invariant culture: "set Cash_1 500" stores the int 500. Setting Ship goes
    /// through its setter, so it also saves the file and calls onshipchange. A name that matches
    /// neither member throws when the property's type is read.
    /// </summary>
    static void Set(string name, string value)
    {
        MyEnvironment environment = MyEnvironment.GetInstance();
        FieldInfo field = typeof(MyEnvironment).GetField(name);
        PropertyInfo property = typeof(MyEnvironment).GetProperty(name);
        object typed = Convert.ChangeType(value, field != null ? field.FieldType : property.PropertyType, CultureInfo.InvariantCulture);
        if (field != null) field.SetValue(environment, typed);
        else property.SetValue(environment, typed);
    }

    /// <summary>Fires an event as a server reply does: a ship list, the others' info, or one number, flag or text.</summary>
    static void Fire(string name, string value)
    {
        int number;
        bool flag;
        // Picks the arguments in this order: refreshShipList gets the comma list; OthersInfo
        // always gets an empty dictionary, whatever the value; an empty value gives no arguments.
        // Anything else is tried as an int, then as a bool, then kept as text, so "5" gives 5,
        // "true" gives true and "hello world" stays a string.
        KBEngine.Event.fireOut(name, name == "refreshShipList" ? new object[] { value.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList() }
            : name == "OthersInfo" ? new object[] { new Dictionary<string, object>() }
            : value.Length == 0 ? new object[0]
            : new object[] { int.TryParse(value, out number) ? number : bool.TryParse(value, out flag) ? flag : (object)value });
    }

    /// <summary>
    /// The order matters: High is set before the scene reads it, and the client is created and
    /// woken alone so that it exists for the login. Engine.Awake then runs a second time after
    /// Build, so the built scene also gets its turn.
    /// </summary>
    public void Start(bool low)
    {
        MyEnvironment.GetInstance().High = !low;
        new GameObject("ClientApp").AddComponent<ClientApp>();
        Engine.Awake();
        if (online) KBEngineApp.app.login(account);
        Build();
        Engine.Awake();
    }

    /// <summary>
    /// Creates a named child of parent; the active flag lets panels such as pop_text start hidden.
    /// </summary>
    static GameObject Add(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.active = active;
        return go;
    }

    /// <summary>
    /// Every button name in the buttons table, and each numbered item, becomes an active child that
    /// carries a UIEvent.
    /// </summary>
    static GameObject Button(Transform parent, string name)
    {
        GameObject go = Add(parent, name);
        go.AddComponent<UIEvent>();
        return go;
    }

    /// <summary>Gives each empty widget field a child object named as the field, as the editor's wiring does.</summary>
    static void Wire(Component owner)
    {
        // Only public fields of a Component type that are still null get filled, so a field
        // already assigned keeps its value. For example, NGUIAlonePanel.result becomes a child
        // named "result" that carries a UILabel.
        foreach (FieldInfo f in owner.GetType().GetFields())
            if (typeof(Component).IsAssignableFrom(f.FieldType) && f.GetValue(owner) == null)
                f.SetValue(owner, Add(owner.transform, f.Name).AddComponent(f.FieldType));
    }

    void Build()
    {
        // The game's data files, then blank placeholders for the missing art: the ship models, with their two camera points, and the sounds.
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources")))
            Resources.assets[Path.GetFileNameWithoutExtension(file)] = new TextAsset(File.ReadAllText(file));
        // There are sixteen models, one for each ship number from 1 to 16. Each is stored under
        // "Ship_Show/i", which MyUtil.getNum turns back into i, and starts inactive; its cams
        // follow UpgradeCm's order, with the main view first and the upgrade view second.
        for (int i = 1; i <= 16; i++)
        {
            GameObject model = new GameObject("Ship_Show/" + i);
            model.active = false;
            Transform main = Add(model.transform, "cam_main").transform, upgrade = Add(model.transform, "cam_upgrade").transform;
            main.localPosition = new Vector3(0, 5, -15);
            upgrade.localPosition = new Vector3(8, 3, -6);
            upgrade.eulerAngles = new Vector3(15, -50, 0);
            model.AddComponent<ShipShow>().cams = new Transform[] { main, upgrade };
            Resources.assets["Ship_Show/" + i] = model;
        }
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.win_clip = new AudioClip("win");
        audio.fail_clip = new AudioClip("fail");
        audio.click_clip = new AudioClip("click");

        // The pivot becomes menu.cm and the camera under it carries cm2 and cc; CameraEffect
        // starts off, and state reports when it is on.
        GameObject pivot = new GameObject("camera_pivot"), camera = Add(pivot.transform, "Main Camera");
        camera.AddComponent<CameraEffect>().enabled = false;

        // The ship button that the lists copy, under a holder that is never shown.
        GameObject template = Add(new GameObject("templates") { active = false }.transform, "ship_button");
        template.AddComponent<UISprite>();
        template.AddComponent<NGUIShipItem>();
        template.AddComponent<UIEvent>();
        // The template's drag-scroll view points at the scroll view on the template itself.
        template.AddComponent<UIDragScrollView>().scrollView = template.AddComponent<UIScrollView>();

        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIPanel>();
        menu = root.AddComponent<MainButton>();
        // button is set before the panel loop, so the loop's null check skips it and leaves the
        // template in place.
        menu.button = template;
        menu.cm = pivot.transform;
        menu.cm2 = camera.AddComponent<UpgradeCm>();
        menu.cc = camera.AddComponent<gangkaichuan>();
        // Each public GameObject field of MainButton that is still null becomes a panel under the
        // root, named as the field. Only loading_panel and main_panel start active, and a panel
        // listed in buttons gets its buttons as children.
        foreach (FieldInfo f in typeof(MainButton).GetFields())
        {
            if (f.FieldType != typeof(GameObject) || f.GetValue(menu) != null) continue;
            GameObject panel = Add(root.transform, f.Name, f.Name == "loading_panel" || f.Name == "main_panel");
            panel.AddComponent<UIPanel>();
            string names;
            if (buttons.TryGetValue(f.Name, out names))
                foreach (string name in names.Split(' ')) Button(panel.transform, name);
            f.SetValue(menu, panel);
        }
        Transform main_panel = menu.main_panel.transform;
        // Four filter buttons go under main_panel; only "all" starts with its own sprite name, and
        // it becomes both list_bu and list_all_bu.
        foreach (string filter in new[] { "all", "ca", "dd", "bb" })
        {
            GameObject go = Button(main_panel, "main_filter_" + filter);
            UIImageButton image = go.AddComponent<UIImageButton>();
            image.target = go.AddComponent<UISprite>();
            image.target.spriteName = image.normalSprite = filter == "all" ? "guangxiao_all" : "filter_all";
            if (filter == "all") menu.list_bu = menu.list_all_bu = image;
        }
        foreach (FieldInfo f in typeof(MainButton).GetFields())
        {
            if (f.FieldType != typeof(UITable)) continue;
            // Each UITable field gets a holder named field + "_panel" and a table child named as
            // the field. level_ship_list's holder goes under level_choose_panel, which must
            // already exist from the panel loop; the others go under main_panel.
            GameObject panel = Add(f.Name == "level_ship_list" ? menu.level_choose_panel.transform : main_panel, f.Name + "_panel");
            panel.AddComponent<UIPanel>();
            f.SetValue(menu, Add(panel.transform, f.Name).AddComponent<UITable>());
        }
        for (int i = 1; i <= 16; i++) Button(menu.shop_1_panel.transform, "shop_ship_" + i).AddComponent<NGUIShopItem>().num = i;
        // Systems are numbered 0 to 3, one for each of the four entries of ShipInfo.ship_level.
        for (int i = 0; i < 4; i++) Button(menu.upgrade_panel.transform, "system_" + i).AddComponent<NGUIUpgradeItem>().system = i;
        // These player names are what NGUIRankItem sends with reqOthersInfo.
        for (int i = 1; i <= 3; i++) Button(menu.rank_panel.transform, "rank_" + i).AddComponent<NGUIRankItem>().player_name = "captain_" + i;
        // Indexes 1 to 4 match NGUILevelItem.click, which computes scene * 4 + index, so in scene
        // 2 the third item picks level 11.
        for (int i = 1; i <= 4; i++)
        {
            GameObject item = Add(menu.level_panel.transform, "level_" + i);
            item.AddComponent<NGUILevelItem>().index = i;
            Button(item.transform, "level_button");
        }
        GameObject silver = Add(menu.recharge_1_panel.transform, "silver_pack"), gold = Add(menu.recharge_2_panel.transform, "gold_pack");
        silver.AddComponent<NGUIPurchaseItem>().product = 1;
        gold.AddComponent<NGUIPurchaseItem>().product = 2;
        Button(silver.transform, "purchase_bg");
        Button(gold.transform, "purchase_bg");
        Wire(menu.statement_panel.AddComponent<NGUIStatementPanel>());
        Wire(menu.alone_panel.AddComponent<NGUIAlonePanel>());
        Wire(menu.rank_bonus_panel.AddComponent<NGUIRankBonusPanel>());
        Wire(menu.video_reward_panel.AddComponent<NGUIVideoReward>());
        NGUIFlagInfoPanel flags = menu.register_panel.AddComponent<NGUIFlagInfoPanel>();
        Wire(flags);
        // The input gets its UIEvent only after Wire has created it, so the name field can then
        // take commands.
        flags.name_input.gameObject.AddComponent<UIEvent>();

        DragAndPress drag = Add(root.transform, "drag_area").AddComponent<DragAndPress>();
        drag.press = drag.drag = true;
        // Starts inactive; PopText.show switches it on.
        GameObject pop = Add(root.transform, "pop_text", false);
        pop.AddComponent<UILabel>();
        menu.pop_text = pop.AddComponent<PopText>();
        // Starts inactive; Wire then gives it its silver, gold and fuel labels.
        menu.resource = Add(root.transform, "resource_title", false).AddComponent<NGUIResourcesTitle>();
        Wire(menu.resource);
        foreach (string name in new[] { "main_money_1", "main_money_2", "energy_bg" }) Button(menu.resource.transform, name);
    }

    /// <summary>Prints the screen, the panels on, the ship lists, the texts on show, the ship and camera, the level, the ads and the scene asked for.</summary>
    void State()
    {
        Console.WriteLine("screen: " + menu.now + " (last " + menu.last + ")");
        // The template field button is left out, since its holder is never shown.
        Console.WriteLine("panels on: " + string.Join(" ", typeof(MainButton).GetFields()
            .Where(f => f.FieldType == typeof(GameObject) && f.Name != "button" && ((GameObject)f.GetValue(menu)).active).Select(f => f.Name)));
        foreach (FieldInfo f in typeof(MainButton).GetFields().Where(f => f.FieldType == typeof(UITable)))
        {
            UITable table = (UITable)f.GetValue(menu);
            List<string> items = new List<string>();
            for (int i = 0; i < table.transform.GetChildCount(); i++)
            {
                GameObject item = table.transform.GetChild(i).gameObject;
                // An item is marked hidden only when its table is on; when the table is off, the
                // header line says so instead.
                items.Add(item.name + (table.gameObject.active && !item.active ? " (hidden)" : ""));
            }
            Console.WriteLine(f.Name + (table.gameObject.active ? " [on]: " : " [off]: ") + string.Join(", ", items));
        }
        Console.WriteLine("texts: " + string.Join(", ", Object.FindObjectsOfType<UILabel>().Select(l => l.name + "=" + l.text)));
        Console.WriteLine("ship: " + MyEnvironment.GetInstance().Ship + ", models on: " + string.Join(" ", Object.FindObjectsOfType<ShipShow>().Select(s => s.name))
            + ", camera " + menu.cm.eulerAngles + (menu.cm2.upgrade_view ? " in the upgrade view" : "")
            + (menu.cm2.GetComponent<CameraEffect>().enabled ? " with the effect on" : "") + ", velocity " + menu.velocity);
        Console.WriteLine("level: " + MyEnvironment.GetInstance().Level + " (scene " + MyEnvironment.GetInstance().scene + "), ads " + (testAndroid.isAdsShowing() ? "shown" : "hidden"));
        // Anything stored for "Loading" that is not a Hashtable reads as null, and then no Scene
        // part is printed.
        Hashtable loading = sceneManager.GetSceneParams("Loading") as Hashtable;
        Console.WriteLine("scene asked: " + (Application.levelAsked ?? "none") + (loading != null ? " Scene=" + loading["Scene"] : ""));
    }
}
