// Stand-in for the KBEngine client and the game's server (not rebuilt): the connection, the player's
// entity (its remote calls are printed, its properties are what the server stand-in set) and the event bus.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace KBEngine
{
    public class Entity
    {
        /// <summary>The properties that the server set.</summary>
        public readonly Dictionary<string, object> definedProperties = new Dictionary<string, object>();

        public object getDefinedProperty(string name)
        {
            object value;
            definedProperties.TryGetValue(name, out value);
            return value;
        }

        public void baseCall(string method, params object[] args)
        {
            Console.WriteLine("server <- " + method + "(" + string.Join(", ", args) + ")");
        }
    }

    public class KBEngineApp
    {
        public static KBEngineApp app;
        Entity entity;
        bool connected;

        public Entity player() { return entity; }
        public bool isConnect() { return connected; }

        /// <summary>The server logs the player in: no running offer, today's bonus taken, the time now.</summary>
        public void login(Entity player)
        {
            double now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            player.definedProperties.TryAdd("limited_offer_time", 0.0);
            player.definedProperties.TryAdd("now_time", now);
            player.definedProperties.TryAdd("daily_time", now);
            entity = player;
            connected = true;
        }

        /// <summary>The server drops the connection; the player entity stays.</summary>
        public void disconnect() { connected = false; }
    }

    public static class Event
    {
        static readonly List<(string name, object obj, string method)> outs = new List<(string, object, string)>();

        public static void registerOut(string name, object obj, string method) { outs.Add((name, obj, method)); }

        public static void deregisterOut(object obj) { outs.RemoveAll(o => o.obj == obj); }

        /// <summary>Calls each method registered for the event with the arguments.</summary>
        public static void fireOut(string name, params object[] args)
        {
            foreach (var o in outs.ToArray()) if (o.name == name) Engine.Call(o.obj, o.method, args);
        }
    }
}
