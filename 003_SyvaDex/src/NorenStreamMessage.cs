/*
 * Base class for stream messages, which are serialized to JSON with null properties left out.
 */
using System;
using System.Text.Json;

namespace SyvaDex
{
    [Serializable]
    public class NorenStreamMessage
    {
        public string t { get; set; }

        public NorenStreamMessage()
        {
        }

        public virtual string ToJsonString() {
            this.t = string.Empty;

            // t has just been set to an empty string, so it is written rather than dropped.
            // Serializing as object includes the properties of the runtime subtype.
            return JsonSerializer.Serialize<object>(this, new JsonSerializerOptions() { IgnoreNullValues = true });
        }
    }
}
