/*
 * Holds one log row for display: an index, time, broker name, message, foreground brush and colour
 * setting, each exposed through a plain get/set property.
 */
using FontAwesome.Sharp;
using System.Windows.Media;

namespace SyvaDex
{
    public sealed class LogItem
    {
		private long _Index;
		private string _LogTime;
		/// <summary>
		/// Defaults to the broker reported by NorenStores.userData when the item is created; a
		/// caller may overwrite it.
		/// </summary>
		private string _BrokerName=NorenStores.userData.get_LoggedInBroker();
		private string _LogMsg;
		private Brush _Foreground;
		private ColorCustomize _colorCustomize;

		public long Index
		{
			get { return _Index; }
			set { _Index = value; }
		}

		public string LogTime
		{
			get { return _LogTime; }
			set { _LogTime = value; }
		}

		public string BrokerName
		{
			get { return _BrokerName; }
			set { _BrokerName = value; }
		}

		public string LogMsg
		{
			get { return _LogMsg; }
			set { _LogMsg = value; }
		}

		public Brush Foreground
		{
			get { return _Foreground; }
			set { _Foreground = value; }
		}

		public ColorCustomize colorCustomize
		{
			get { return _colorCustomize; }
			set { _colorCustomize = value; }
		}

	}
}
