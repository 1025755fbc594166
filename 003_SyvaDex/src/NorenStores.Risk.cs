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

        /// <summary>
        /// The position limits the position-limit monitor compares its rows with (PLMItem: hard
        /// limits and the text of their level; PosLmtMonitorVM: soft limits), read under the same
        /// names from the user's settings (the server's config data); a limit not set there is no
        /// limit.
        /// </summary>
        public static readonly PositionLimits RiskLimits = new PositionLimits();
        public static PositionLimits RiskSettings => RiskLimits;

        public sealed class PositionLimits
        {
            private static double Limit(string name) =>
                double.TryParse(userData?.GetUserSetting(name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double value) ? value : double.MaxValue;

            public double GrossLongLimit => Limit(nameof(GrossLongLimit));
            public double GrossShortLimit => Limit(nameof(GrossShortLimit));
            public double NetLimit => Limit(nameof(NetLimit));
            public double SoftLimitGrossLong => Limit(nameof(SoftLimitGrossLong));
            public double SoftLimitGrossShort => Limit(nameof(SoftLimitGrossShort));
            public double SoftLimitNetOpenPosition => Limit(nameof(SoftLimitNetOpenPosition));

            /// <summary>The level the limits are set at (the user's privilege), shown in the breach texts.</summary>
            public string GetLimitLevel() => userData == null ? string.Empty : MilaBex.NorenConstants.GetDescription(userData.UserPrivilege);
        }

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
