using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Common;
using Saber.Info;

/// <summary>
/// The player's state. The fields without a body are set by the game's server code.
/// </summary>
public class MyEnvironment
{
    private static MyEnvironment instance;
    public static MyEnvironment GetInstance()
    {
        if (instance == null)
        {
            instance = new MyEnvironment();
        }
        return instance;
    }
    private FileUtils file = FileUtils.getInstance();
    private Dictionary<string, ShipInfo> ships = new Dictionary<string, ShipInfo>();
    private Dictionary<int, LevelInfo> levels = new Dictionary<int, LevelInfo>();
    private int ship;
    public Action<int> onshipchange;
    public int shop_ship = 1;
    public int ChosedSystem { get; set; }
    // Cash_1 is silver, Cash_2 gold and Energy the fuel, full at 10.
    public int Cash_1, Cash_2, Energy = 10;
    public int scene, Level = 1;
    public bool High = true;
    // The first-time guides: each is pending until its call clears it for good.
    public bool upgrade, pvp_yindao;
    // True until the limited offer has shown this session.
    public bool Limited_show = true;
    public int hour_left, daily_day, VideoType;
    public bool daily_show, Freshman, DisableConnect;
    // The rank bonus waiting to be shown, and the rank that earned it.
    public bool RankBonus;
    public int bonus, rank;

    private MyEnvironment()
    {
        ship = Read("ship", 1);
        upgrade = Read("upgrade", 1) == 1;
        pvp_yindao = Read("pvp_yindao", 1) == 1;
    }
    private int Read(string name, int value)
    {
        string text = file.ReadFile(name);
        return text == null ? value : int.Parse(text);
    }
    /// <summary>
    /// The current ship, 1 to 16 as in MainButton.chuans. Setting it saves it and calls onshipchange.
    /// </summary>
    public int Ship
    {
        get { return ship; }
        set
        {
            ship = value;
            file.WriteFile("ship", "" + value);
            if (onshipchange != null)
            {
                onshipchange(value);
            }
        }
    }
    public bool getHigh()
    {
        return High;
    }
    public void UpgradeFirst()
    {
        upgrade = false;
        file.WriteFile("upgrade", "0");
    }
    public void PvpYindao()
    {
        pvp_yindao = false;
        file.WriteFile("pvp_yindao", "0");
    }
    /// <summary>
    /// Returns the waiting rank bonus and its rank, and clears it.
    /// </summary>
    public int[] xianshiRankBonus()
    {
        RankBonus = false;
        return new int[] { bonus, rank };
    }
    /// <summary>
    /// One ShipInfo per key: the catalogue's, then the player's saved record of it.
    /// </summary>
    public ShipInfo getShip(string key)
    {
        ShipInfo info;
        if (!ships.TryGetValue(key, out info))
        {
            info = getAloneShip(key);
            info.load();
            ships.Add(key, info);
        }
        return info;
    }
    public ShipInfo getShip()
    {
        return getShip(MainButton.ship_names[Ship - 1]);
    }
    public ShipInfo getShopShip()
    {
        return getShip(MainButton.ship_names[shop_ship - 1]);
    }
    /// <summary>
    /// The ship as the catalogue lists it, without the player's record: the one a solo level lends.
    /// </summary>
    public ShipInfo getAloneShip(string key)
    {
        TextAsset catalogue = Resources.Load("ships") as TextAsset;
        foreach (ShipInfo info in JsonMapper.ToObject<ShipInfo[]>(catalogue.text))
        {
            if (info.key == key)
            {
                return info;
            }
        }
        throw new KeyNotFoundException("No ship " + key + " in the catalogue.");
    }
    public LevelInfo getLevel(int n)
    {
        LevelInfo info;
        if (!levels.TryGetValue(n, out info))
        {
            info = new LevelInfo();
            info.key = "level_" + n;
            info.load();
            levels.Add(n, info);
        }
        return info;
    }
    public LevelInfo getLevel()
    {
        return getLevel(Level);
    }
}
