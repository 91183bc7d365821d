// Stand-in for RazorEngine.Compilation.ReferenceResolver.UseCurrentAssembliesReferenceResolver:
// references every assembly file loaded in the current application domain.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RazorEngine.Compilation.ReferenceResolver
{
    /// <summary>
    /// Loaded assemblies that have a file (not dynamic ones), each path once, then includeAssemblies.
    /// </summary>
    public class UseCurrentAssembliesReferenceResolver : IReferenceResolver
    {
        public IEnumerable<CompilerReference> GetReferences(TypeContext context, IEnumerable<CompilerReference> includeAssemblies = null)
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location))
                .Select(a => a.Location)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Select(strFile => new CompilerReference(strFile));
            return loaded.Concat(includeAssemblies ?? Enumerable.Empty<CompilerReference>()).ToList();
        }
    }
}
