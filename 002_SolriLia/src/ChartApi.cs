/*
 * A serializable stream message that adds the string fields sym, from and to to
 * NorenStreamMessage.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
namespace SolriLia
{
    [Serializable]
    public class ChartApi : NorenStreamMessage
    {
        public ChartApi()
        {

        }
        public string sym { get; set; }
        public string from { get; set; }
        public string to { get; set; }
    }
}
