/*
 * Code-behind for a user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace ExchangeMigration.Console
{
	public partial class CtrlNotificationOption : UserControl
	{
		public CtrlNotificationOption()
		{
			InitializeComponent();
		}
	}
}
