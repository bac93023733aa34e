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
		/// <summary>
		/// Leaves strings null and rewards zero until the caller assigns them.
		/// </summary>
		public RankReward(){
			
		}

		public void save(){

		}

		public void load(){

		}
	}
}
