using System.Net.NetworkInformation;

namespace JALBEREX.Common
{
    public class Conectivity
    {
        /// <summary>
        /// True when any network interface is up.
        /// </summary>
        public bool IsConnected()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
