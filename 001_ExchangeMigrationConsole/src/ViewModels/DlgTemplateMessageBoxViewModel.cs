/*
 * Holds the display data for a templated message box: template name, title, description, link,
 * buttons and icon, all fixed at construction. The public constructors differ in the template and
 * defaults they pick; most use ApplicationInfo.Name as the title and an exclamation icon.
 */
using System.Windows;

using C2Wpf.Controls.ViewModels;

using C2ExchangeMigration.Common;

namespace ExchangeMigration.Console.ViewModels
{
	internal class DlgTemplateMessageBoxViewModel : DialogViewModel
	{
		public string TemplateName { get; private set; }

		public string Url			{ get; private set; }
		public MessageBoxButton ButtonsConfiguration { get; private set; }
		public MessageBoxImage Icon { get; private set; }
		public string Title			{ get; private set; }
		public string Description	{ get; private set; }


		/// <summary>
		/// Uses the DefaultTemplate template with a single OK button.
		/// </summary>
		public DlgTemplateMessageBoxViewModel(string strDescription, string strUrl) :
			this("DefaultTemplate", ApplicationInfo.Name, strDescription, strUrl, MessageBoxButton.OK, MessageBoxImage.Exclamation)
		{ }


		/// <summary>
		/// Uses the DefaultTemplateLearnMoreInline template with a caller-chosen icon. This
		/// overload is selected when the third argument is a MessageBoxImage rather than a
		/// MessageBoxButton.
		/// </summary>
		public DlgTemplateMessageBoxViewModel(string strDescription, string strUrl, MessageBoxImage icon) :
			this("DefaultTemplateLearnMoreInline", ApplicationInfo.Name, strDescription, strUrl, MessageBoxButton.OK, icon)
		{ }


		private DlgTemplateMessageBoxViewModel(string strTemplateName, string strTitle, string strDescription, string strUrl, 
			MessageBoxButton buttons, MessageBoxImage icon)
		{
			TemplateName = strTemplateName;
			Title			= strTitle;
			Url				= strUrl;
			Description		= strDescription;
			ButtonsConfiguration = buttons;
			Icon = icon;
		}


		/// <summary>
		/// The caller names the template, the title defaults to ApplicationInfo.Name, and
		/// Description stays unset.
		/// </summary>
		public DlgTemplateMessageBoxViewModel(string strTemplateName, string strUrl, MessageBoxButton buttons):
			this(ApplicationInfo.Name, strTemplateName, strUrl, buttons)
		{ }


		/// <summary>
		/// The icon is always Exclamation here, and Description is not assigned.
		/// </summary>
		public DlgTemplateMessageBoxViewModel(string strTitle, string strTemplateName, string strUrl, MessageBoxButton buttons)
		{
			Title						= strTitle;
			TemplateName				= strTemplateName;
			Url							= strUrl;
			ButtonsConfiguration			= buttons;
			Icon						= MessageBoxImage.Exclamation;
		}

		public override bool OnClosing(bool? bDialogResult)
		{
			return base.OnClosing(bDialogResult);
		}
	}
}
