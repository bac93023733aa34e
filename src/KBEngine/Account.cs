using System;
using System.Collections.Generic;

namespace KBEngine
{
    /// <summary>
    /// The player's account entity. Its lists and properties come from the server; its requests go there.
    /// </summary>
    public class Account : Entity
    {
        public List<string> avatar_array;
        /// <summary>
        /// The keys of the ships the player has.
        /// </summary>
        public List<string> list_av;
        public bool isRegister()
        {
            return !string.IsNullOrEmpty(getDefinedProperty("name") as string);
        }
        /// <summary>
        /// True while today's bonus is not yet taken: the last one was taken on an earlier day.
        /// </summary>
        public bool daily()
        {
            double now_time = (double)getDefinedProperty("now_time");
            double daily_time = (double)getDefinedProperty("daily_time");
            return Math.Floor(now_time / 86400) > Math.Floor(daily_time / 86400);
        }
        public void updateShip(int ship, int system)
        {
            baseCall("updateShip", ship, system);
        }
        /// <summary>
        /// mode 0 pays with silver, mode 1 with gold.
        /// </summary>
        public void buyShip(string key, int mode)
        {
            baseCall("buyShip", key, mode);
        }
    }
}
