/*
 * Saves a RankReward under a key and reads it back through load on a new object that carries only
 * that key. Also checks that SetActiveRecursive reaches a child and returns the object it was
 * called on, including null and destroyed objects.
 */
using Saber.Info;
using UnityEngine;
using Xunit;

public class RecordTests
{
    [Fact]
    public void ARankRewardIsSavedAndLoadedByKey()
    {
        using (new Menu())
        {
            new RankReward { key = "rank_3", rank_name = "Captain", rank_coin_rewards = 500, rank_gold_rewards = 5, battle_coin_reward = 50 }.save();
            RankReward loaded = new RankReward { key = "rank_3" };
            loaded.load();
            Assert.Equal("Captain", loaded.rank_name);
            Assert.Equal(500, loaded.rank_coin_rewards);
            Assert.Equal(5, loaded.rank_gold_rewards);
            Assert.Equal(50, loaded.battle_coin_reward);
            // Loading a key that was never saved leaves the object as it was: the preset name
            // survives and the coin reward stays at its default of 0.
            RankReward never = new RankReward { key = "rank_9", rank_name = "kept" };
            never.load();
            Assert.Equal("kept", never.rank_name);
            Assert.Equal(0, never.rank_coin_rewards);
        }
    }

    [Fact]
    public void SetActiveRecursiveTurnsTheWholeObjectAndHandsBackNullOrDestroyedOnes()
    {
        using (new Menu())
        {
            GameObject parent = new GameObject("parent"), child = new GameObject("child");
            child.transform.parent = parent.transform;
            Assert.Same(parent, parent.SetActiveRecursive(false));
            // Setting only the parent active leaves the child inactive, so the recursive call
            // below is the only thing that turns the child on.
            parent.active = true;
            Assert.False(child.active);
            parent.SetActiveRecursive(true);
            Assert.True(child.active);
            Assert.Null(((GameObject)null).SetActiveRecursive(true));
            UnityEngine.Object.Destroy(parent);
            // A frame passes so the Destroy takes effect, and the call must still return the same
            // reference.
            Engine.Frame();
            Assert.Same(parent, parent.SetActiveRecursive(false));
        }
    }
}
