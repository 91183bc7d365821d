// Stand-in for RazorEngine.Compilation.ReferenceResolver.IReferenceResolver: picks the references
// of a template compilation.
using System.Collections.Generic;

namespace RazorEngine.Compilation.ReferenceResolver
{
    public interface IReferenceResolver
    {
        /// <summary>
        /// The references for context, with includeAssemblies added when given.
        /// </summary>
        IEnumerable<CompilerReference> GetReferences(TypeContext context, IEnumerable<CompilerReference> includeAssemblies = null);
    }
}
