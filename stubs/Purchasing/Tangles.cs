// Stand-in for Unity IAP's generated obfuscated keys (GooglePlayTangle, AppleTangle): the stand-in store's keys.
using System.Text;

// CrossPlatformValidator must be given these keys.
namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        static readonly byte[] data = Encoding.UTF8.GetBytes("stand-in store: Google Play licence key");

        public static byte[] Data() { return (byte[])data.Clone(); }
    }

    public class AppleTangle
    {
        static readonly byte[] data = Encoding.UTF8.GetBytes("stand-in store: Apple root certificate");

        public static byte[] Data() { return (byte[])data.Clone(); }
    }
}
