using UnityEngine;
using LitJson;
using Common;


namespace Saber.Info{
	public class ShipInfo{
		public string key;
		public int have;
		public int level = 1;
		/// <summary>
		/// The level of each of the ship's four systems, 0 to 4.
		/// </summary>
		public int[] ship_level = new int[4];
		/// <summary>
		/// The price in silver of the next step of a system at level 0, 1, 2 and 3.
		/// </summary>
		public int[] up_price_list;
		public int cost_cash;
		public int cost_diamond;
		public string modelID;
		private FileUtils file = FileUtils.getInstance();

		public void save(){
			file.WriteFile(key, JsonMapper.ToJson(this));
		}

		/// <summary>
		/// Reads back the player's record of the ship when one is saved; the prices stay the catalogue's.
		/// </summary>
		public void load(){
			string text = file.ReadFile(key);
			if (text == null){
				return;
			}
			ShipInfo saved = JsonMapper.ToObject<ShipInfo>(text);
			have = saved.have;
			level = saved.level;
			ship_level = saved.ship_level;
		}
	}
}
