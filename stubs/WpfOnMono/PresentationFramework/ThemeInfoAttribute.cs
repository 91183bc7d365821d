// Stand-in for WPF's System.Windows.ThemeInfoAttribute under Mono (see the csproj): the console's assembly carries
// it, and Mono resolves an assembly's attributes when the tests reach its internals.
namespace System.Windows
{
    public enum ResourceDictionaryLocation { None, SourceAssembly, ExternalAssembly }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ThemeInfoAttribute : Attribute
    {
        public ThemeInfoAttribute(ResourceDictionaryLocation themeDictionaryLocation, ResourceDictionaryLocation genericDictionaryLocation)
        {
        }
    }
}
