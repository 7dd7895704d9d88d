using System.Windows;
using System.Windows.Controls;

namespace VelneBex
{
	/// <summary>
	/// Interaction logic for rsswindow.xaml
	/// </summary>
	public partial class RSSWindow : Window
	{
		public RSSWindow()
		{
			// Named controls like tbSource and lbList stay null until this call.
			this.InitializeComponent();
		}
	}
}
