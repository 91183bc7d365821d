// Stand-in for the maker's EVVEREL.Licensing.PublicClient.TrialId: the identifier by which the licence server tells
// one installation's trial from another's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace EVVEREL.Licensing.PublicClient.TrialId
{
    public enum TrialIdGeneratorType
    {
        Hardware
    }

    public interface ITrialIdGenerator
    {
        /// <summary>
        /// The trial identifier; the same on every call on this machine.
        /// </summary>
        string Proceed();
    }

    public class TrialIdGeneratorsFactory
    {
        public ITrialIdGenerator Create(TrialIdGeneratorType type)
        {
            switch (type)
            {
                case TrialIdGeneratorType.Hardware:
                    return new HardwareTrialIdGenerator();
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }

        /// <summary>
        /// A hash of the machine's name, processor count and network adapters' hardware addresses: 32 hex digits.
        /// </summary>
        private sealed class HardwareTrialIdGenerator : ITrialIdGenerator
        {
            public string Proceed()
            {
                var parts = new List<string> { Environment.MachineName, Environment.ProcessorCount.ToString() };
                parts.AddRange(NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(n => n.GetPhysicalAddress().ToString())
                    .Where(a => a.Length > 0)
                    .OrderBy(a => a, StringComparer.Ordinal));

                using (var sha = SHA256.Create())
                    return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(string.Join("|", parts)))).Replace("-", string.Empty).Substring(0, 32);
            }
        }
    }
}
