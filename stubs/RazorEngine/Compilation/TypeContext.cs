// Stand-in for RazorEngine.Compilation.TypeContext: in RazorEngine it describes the template type
// being compiled. The console compiles no templates; it only passes the context through.
namespace RazorEngine.Compilation
{
    /// <summary>
    /// Context of one template compilation.
    /// </summary>
    public class TypeContext
    {
    }
}
