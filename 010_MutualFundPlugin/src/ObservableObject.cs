/*
 * Provides the change notification the item classes raise. Each overload invokes attached
 * listeners with this instance as sender and does nothing when none are attached.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace MutualFundPlugin
{
	public class ObservableObject : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChangedEvent(string propertyName)
		{
			if(PropertyChanged != null)
			{
				PropertyChangedEventArgs eventObj = new PropertyChangedEventArgs(propertyName);
				PropertyChanged(this, eventObj);
			}
		}

		protected void OnPropertyChanged(string propertyName) => RaisePropertyChangedEvent(propertyName);

		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			// Copying to a local makes the checked delegate the one invoked.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, eventArgs);
			}
		}
	}
}
