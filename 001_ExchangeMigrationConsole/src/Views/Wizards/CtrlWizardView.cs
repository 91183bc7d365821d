/*
 * Defines a wizard host control whose look comes entirely from a theme style. The static
 * constructor redirects the default style key to this type, and the registered dependency
 * properties carry the wizard view model plus the style, template and size values that the
 * template binds to. Assigning ViewModel through the CLR property also sets DataContext, so
 * content inside the control binds against the same view model. The application must set
 * StepsListWidth itself because it starts at 0, while the bottom button panel height defaults to
 * 25.
 */
using ExchangeMigration.Console.ViewModels.Wizards;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ExchangeMigration.Console.Views.Wizards
{
    internal class CtrlWizardView : System.Windows.Controls.UserControl
	{
		static CtrlWizardView()
		{
			// Without this override the control would keep looking up UserControl's default style,
			// and the template defined for this type in the theme would never be applied.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(CtrlWizardView), new FrameworkPropertyMetadata(typeof(CtrlWizardView)));
		}
		#region Dependency Properties

		#region ViewModel

		/// <summary>
		/// The default is null, so until a model is assigned the control has no view model and
		/// keeps whatever DataContext it inherits.
		/// </summary>
		public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(DlgWizardViewModel), typeof(CtrlWizardView), new FrameworkPropertyMetadata(null));
		#endregion
		#region StepsListStyle

		public static readonly DependencyProperty StepsListStyleProperty = DependencyProperty.Register("StepsListStyle", typeof(Style), typeof(CtrlWizardView));
		#endregion
		#region StepsListItemTemplate

		public static readonly DependencyProperty StepsListItemTemplateProperty = DependencyProperty.Register("StepsListItemTemplate", typeof(DataTemplate), typeof(CtrlWizardView));
		#endregion
		#region StepsListItemContainerStyle

		public static readonly DependencyProperty StepsListItemContainerStyleProperty = DependencyProperty.Register("StepsListItemContainerStyle", typeof(Style), typeof(CtrlWizardView));
		#endregion
		#region StepsListBorderStyle

		public static readonly DependencyProperty StepsListBorderStyleProperty = DependencyProperty.Register("StepsListBorderStyle", typeof(Style), typeof(CtrlWizardView));
		#endregion
		#region StepsListWidth

		/// <summary>
		/// This is registered without metadata, so the int default of 0 applies and the steps list
		/// has no width until the application sets one.
		/// </summary>
		public static readonly DependencyProperty StepsListWidthProperty = DependencyProperty.Register("StepsListWidth", typeof(int), typeof(CtrlWizardView));
		#endregion
		#region BottomButtonsPanelHeight

		/// <summary>
		/// Defaults to 25 when no style or local value sets it.
		/// </summary>
		public static readonly DependencyProperty BottomButtonsPanelHeightProperty = DependencyProperty.Register("BottomButtonsPanelHeight", typeof(int), typeof(CtrlWizardView), new PropertyMetadata(25));
		#endregion
		#endregion
		#region Properties

		[System.ComponentModel.Description("Zwraca view model dla okna wizarda. Aplikacje powinny dziedziczyć po tym modelu.")]
		public DlgWizardViewModel ViewModel
		{
			get { return (DlgWizardViewModel)GetValue(ViewModelProperty); }
			set
			{
				SetValue(ViewModelProperty, value);
				// Only this CLR setter updates DataContext. A binding, style or direct SetValue on
				// ViewModelProperty writes the dependency value without passing through here,
				// which leaves DataContext unchanged.
				DataContext = value;
			}
		}

		[System.ComponentModel.Description("Styl list boxa po lewej stronie zawierającego kroki.")]
		public Style StepsListStyle
		{
			get { return (Style)GetValue(StepsListStyleProperty); }
			set { SetValue(StepsListStyleProperty, value); }
		}

		[System.ComponentModel.Description("DataTemplate określający jak wyświetlać elementy list boxa po lewej stronie")]
		public DataTemplate StepsListItemTemplate
		{
			get { return (DataTemplate)GetValue(StepsListItemTemplateProperty); }
			set { SetValue(StepsListItemTemplateProperty, value); }
		}

		[System.ComponentModel.Description("Styl kontenera itemów na list boksie. Defaultowo ładowany z resourców. Styl defaultowy jest przezroczysty, nie ma trackowania selekcji i zawiera tylko standardowe elementy list boxa.")]
		public Style StepsListItemContainerStyle
		{
			get { return (Style)GetValue(StepsListItemContainerStyleProperty); }
			set { SetValue(StepsListItemContainerStyleProperty, value); }
		}

		[System.ComponentModel.Description("Styl bordera otaczającego listboxa z listą kroków. Defaultowo to jest border zawierający tylko prawą krawędź, do namalowania dividera pomiędzy list boxem a wyświetlaną stroną.")]
		public Style StepsListBorderStyle
		{
			get { return (Style)GetValue(StepsListBorderStyleProperty); }
			set { SetValue(StepsListBorderStyleProperty, value); }
		}

		[System.ComponentModel.Description("Szerokość list boxa z krokami. Szerokość ta nie jest dobierana automatycznie i należy ją podać w aplikacji klienckiej.")]
		public int StepsListWidth
		{
			get { return (int)GetValue(StepsListWidthProperty); }
			set { SetValue(StepsListWidthProperty, value); }
		}

		[System.ComponentModel.Description("Wysokość dolnego panela w którym umieszczone są buttony komend.")]
		public int BottomButtonsPanelHeight
		{
			get { return (int)GetValue(BottomButtonsPanelHeightProperty); }
			set { SetValue(BottomButtonsPanelHeightProperty, value); }
		}

		#endregion
	}
}
