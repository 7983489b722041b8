using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 硬件信息（网卡物理地址）与加密，用于 Belrator_Sysdata 的 RegisterHardWareInfo 值
    /// </summary>
    public class Belrator_Register
    {
        /// <summary>
        /// 本机第一块非回环网卡的物理地址（如 00:1A:2B:3C:4D:5E），没有时返回空字符串
        /// </summary>
        public string GetPCMACaddress()
        {
            // Adapters come in the order the platform lists them. Adding or removing an adapter
            // can change the address returned, and with it the hardware value.
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                byte[] mac = adapter.GetPhysicalAddress().GetAddressBytes();
                if (mac.Length == 0)
                {
                    continue;
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < mac.Length; i++)
                {
                    // Six bytes give 17 characters, e.g. 00:1A:2B:3C:4D:5E, always uppercase.
                    sb.Append((i > 0 ? ":" : "") + mac[i].ToString("X2"));
                }
                return sb.ToString();
            }
            return "";
        }

        /// <summary>
        /// 虚拟目录下的网站：本机物理地址加上虚拟目录名
        /// </summary>
        public string GetPCMACaddress(string virualName)
        {
            // With no usable adapter, only virualName is returned.
            return GetPCMACaddress() + virualName;
        }

        /// <summary>
        /// text 与 key 的 MD5 值（32 位大写十六进制）
        /// </summary>
        public string MD5Encrypt(string text, string key)
        {
            using (MD5 md5 = MD5.Create())
            {
                // text and key are joined before hashing, so ("ab","c") and ("a","bc") hash alike.
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text + key));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }
    }
}
