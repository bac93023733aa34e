using UnityEngine;
using LitJson;
using Common;


namespace Saber.Info{
	public class LevelInfo{
		public string key;
		public int complete;
		/// <summary>
		/// The key of the ship that the level lends, or "" when the player chooses.
		/// </summary>
		public string ship = "";
		private FileUtils file = FileUtils.getInstance();

		public void save(){
			file.WriteFile(key, JsonMapper.ToJson(this));
		}

		public void load(){
			string text = file.ReadFile(key);
			if (text == null){
				return;
			}
			LevelInfo saved = JsonMapper.ToObject<LevelInfo>(text);
			complete = saved.complete;
			ship = saved.ship;
		}
	}
}
