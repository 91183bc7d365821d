// Stand-in for RazorEngine.Compilation.ReferenceResolver.CompilerReference: an assembly file a
// template compilation references.
namespace RazorEngine.Compilation.ReferenceResolver
{
    /// <summary>
    /// A reference by file path.
    /// </summary>
    public class CompilerReference
    {
        private readonly string m_strFile;

        internal CompilerReference(string strFile)
        {
            m_strFile = strFile;
        }

        /// <summary>
        /// Full path of the referenced file.
        /// </summary>
        public string GetFile()
        {
            return m_strFile;
        }
    }
}
