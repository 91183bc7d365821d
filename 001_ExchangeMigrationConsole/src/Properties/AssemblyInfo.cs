using System.Windows;

// Controls that set DefaultStyleKey to their own type (CtrlWizardView) take their style from
// Themes/Generic.xaml in this assembly; there are no per-theme dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
