// Stand-in for the maker's C2Common.Crypt.EncryptedString: a secret (e.g. a password) held and
// serialized only in protected form. Protection is System.Security.Cryptography.ProtectedData
// with machine scope: DPAPI on Windows, Mono's managed key store elsewhere, so the migration
// service on the same machine can read what the console stored. Calls are serialised: Mono makes
// the machine key on its first use, and two threads doing that at once each make their own.
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

namespace C2Common.Crypt
{
    /// <summary>
    /// ToString gives the plain text back.
    /// </summary>
    [DataContract, System.Serializable]
    public class EncryptedString
    {
        private static readonly byte[] s_entropy = Encoding.UTF8.GetBytes("C2Common.Crypt.EncryptedString");

        private static readonly object s_lock = new object();

        [DataMember(Name = "Value")]
        private byte[] m_protected;

        public EncryptedString(string strPlainText)
        {
            byte[] plain = Encoding.UTF8.GetBytes(strPlainText ?? string.Empty);
            lock (s_lock)
                m_protected = ProtectedData.Protect(plain, s_entropy, DataProtectionScope.LocalMachine);
        }

        public override string ToString()
        {
            byte[] plain;
            lock (s_lock)
                plain = ProtectedData.Unprotect(m_protected, s_entropy, DataProtectionScope.LocalMachine);
            return Encoding.UTF8.GetString(plain);
        }
    }
}
