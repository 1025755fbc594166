using System;
using System.Collections.Generic;

namespace SyvaDex
{
    internal static partial class NorenStores
    {
        /// <summary>
        /// The handler that OMS requests answered by their status alone hand their reply to
        /// (OmsResponse): the program's reply handler.
        /// </summary>
        public static NorenUFTHandler PluginBroker => NorenUFT_Handler;

        /// <summary>The program's named events (NorenStores.Events.Subscribe(handler, name)).</summary>
        public static readonly EventHub Events = new EventHub();

        /// <summary>Handlers subscribed under a name (the dealer net positions window's refresh; nothing in this build raises one).</summary>
        public sealed class EventHub
        {
            private readonly Dictionary<string, List<Action>> handlers = new Dictionary<string, List<Action>>();

            public void Subscribe(Action handler, string name)
            {
                lock (handlers)
                {
                    if (!handlers.TryGetValue(name, out List<Action> list))
                        handlers[name] = list = new List<Action>();
                    if (!list.Contains(handler))
                        list.Add(handler);
                }
            }
        }
    }
}
