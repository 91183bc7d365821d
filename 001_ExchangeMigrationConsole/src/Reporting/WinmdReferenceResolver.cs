/*
 * Reference resolver for RazorEngine template compilation. It returns the references from the
 * current-assemblies resolver, minus any file whose path ends in .winmd.
 */
using RazorEngine.Compilation;
using RazorEngine.Compilation.ReferenceResolver;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExchangeMigration.Console.Reporting
{
    public class WinmdReferenceResolver : IReferenceResolver
    {
        public IEnumerable<CompilerReference> GetReferences(TypeContext context, IEnumerable<CompilerReference> includeAssemblies = null)
        {
            return new UseCurrentAssembliesReferenceResolver().GetReferences(context, includeAssemblies)
                .Where(reference => !reference.GetFile().EndsWith(".winmd"));
        }
    }
}
