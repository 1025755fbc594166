/*
 * Raises change notifications through an event preset to an empty delegate, so raising never meets
 * null.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MutualFundPlugin
{
	public class BaseViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged = delegate { };

		public void OnPropertyChanged(string PropName)
		{
			PropertyChanged(this, new PropertyChangedEventArgs(PropName));
		}

	}
}
