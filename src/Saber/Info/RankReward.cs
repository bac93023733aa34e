/*
 * Holds one rank's reward values and saves or loads them as JSON text stored under key.
 */
using UnityEngine;
using LitJson;
using Common;


namespace Saber.Info{
	public class RankReward{
		public string key;
		public string rank_name;
		public int rank_coin_rewards;
		public int rank_gold_rewards;

		public int battle_coin_reward;
		private FileUtils file = FileUtils.getInstance();
		public RankReward(){
			
		}

		public void save(){
			file.WriteFile(key, JsonMapper.ToJson(this));
		}

		public void load(){
			string text = file.ReadFile(key);
			// Nothing stored under key leaves every field unchanged.
			if (text == null){
				return;
			}
			// Parsed into a new object whose fields are copied here; key is never overwritten.
			RankReward saved = JsonMapper.ToObject<RankReward>(text);
			rank_name = saved.rank_name;
			rank_coin_rewards = saved.rank_coin_rewards;
			rank_gold_rewards = saved.rank_gold_rewards;
			battle_coin_reward = saved.battle_coin_reward;
		}
	}
}
