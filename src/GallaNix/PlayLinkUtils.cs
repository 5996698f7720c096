using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;

namespace GallaNix {
    internal class PlayLinkUtils {
        /// <summary>
        /// Fully qualified Java class name that ObtainWiFiInfo loads to read the static mInstance
        /// field and ask it for the subnet mask string.
        /// </summary>
        static public string ANDROID_JAVA_CUSTOM_SPLASH = "com.valdemex.Splash.CustomSplash";
        static public string ANDROID_PACKAGE_NAME = "com.valdemex.gallanix";

        /***********************************************************************************/
        /** @summary 获取当前网络环境是否处于允许连接状态
         * @return true-允许，例如：Wi-Fi；false-不允许，例如：没有网络或蜂窝数据网络等 */
        static public bool IsLocalAreaNetwork() {
            bool result = false;
            // Only the local-area state counts as allowed; Unity reports mobile data as
            // ReachableViaCarrierDataNetwork and no connection as NotReachable, and both of those
            // leave the result false.
            if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
                result = true;
            }

            return result;
        }

        static public void InitRestrictedCellularData() {
        }

        static public bool IsRestrictedCellularData() {
            bool bFlag = false;
            return bFlag;
        }

        #region 获取Wifi本机IP
        /***********************************************************************************/
        /** @summary 获取本机IP
         * @return IPAddress 本机IP地址*/
        #endregion
        static public IPAddress GetLocalIPAddress() {
            return getLocalIPAddress(getAddressFamilyInformation());
        }

        #region 获取局域网的子网掩码
        /*************************************************/
        /** @summary 获取子网掩码
         * @return IPAddress 子网掩码*/
        #endregion
        static public IPAddress GetLocalSubnetMask() {
            return getLocalSubnetMask(getAddressFamilyInformation());
        }

        #region 获取局域网子网IP网段头部
        /*******************************************************/
        /** @summary 获取局域网子网IP网段头部
         * @return IPAddress 子网
         * 分析：IP网段头部 = IP地址 & 子网掩码（"&" 表示 与 运算符）*/
        #endregion
        static public IPAddress GetLocalSubnetIpHead() {
            IPAddress ipHead = null;

            // The same address information is passed to both lookups, so the IP and the mask that
            // are combined below come from one query.
            System.Net.NetworkInformation.UnicastIPAddressInformation unicastIPAddressInformation = getAddressFamilyInformation(); 

            IPAddress localIP = getLocalIPAddress(unicastIPAddressInformation);
            IPAddress localSubnetMask = getLocalSubnetMask(unicastIPAddressInformation);
            ipHead = getLocalSubnetIpHead(localIP, localSubnetMask);

            return ipHead;
        }

        /************************************************************/
        /*@summary 获取局域网子网内IP个数
         * @return 返回IP个数
         * 分析：IP个数 = 子网掩码取反+1*/
        static public long GetLocalHostsCountMax() {
            System.Net.NetworkInformation.UnicastIPAddressInformation unicastIPAddressInformation = getAddressFamilyInformation();
            IPAddress localSubnetMask = getLocalSubnetMask(unicastIPAddressInformation);
            
            long maxCnt = getLocalHostsCountMax(localSubnetMask);

            return maxCnt;
        }

        #region 获取本机IP与子网掩码
        /***********************************************************/
        /** @summary 获取本机IP与子网掩码，并记录子网掩码
         * @return List<IPAddress> IP集合*/
        #endregion
        static public List<IPAddress> GetSubnetAllHostsIpAddress() {
            List<IPAddress> ipAddressList = new List<IPAddress>();

            IPAddress localIPAddress = null;
            IPAddress localSubnetMask = null;

            localIPAddress = getLocalIPAddress(null);
            localSubnetMask = getLocalSubnetMask(null);
            // Keeps the mask in the public static field so other callers can read the last value
            // without another round trip to Java.
            localSubnetMaskTemp = localSubnetMask;

            Debug.LogWarning("******* localIPAddress:" + localIPAddress);
            // The mask cannot be null here, because getLocalSubnetMask falls back to a default
            // when no mask string is obtained.
            Debug.LogWarning("******* localSubnetMask:" + localSubnetMask.ToString());

            return ipAddressList;
        }

        /*********************************************************************/
        /*************字节数组IP地址转长整型IP地址**********************/
        static long getLongIpv4Address(byte[] _ipv4AddressBytes) {
            long longIpv4Address1 = 0;
            // Inputs that are not exactly four bytes, such as IPv6 addresses, produce 0.
            if(_ipv4AddressBytes.Length == 4) {
                for(int i = 0; i < _ipv4AddressBytes.Length; i++) {
                    // Each byte is shifted into its big-endian position; for example, {10,0,0,1}
                    // gives (10 << 24) + 1 = 167772161.
                    longIpv4Address1 += _ipv4AddressBytes[i] << 8 * (_ipv4AddressBytes.Length - 1 - i);
                }
            }
            return longIpv4Address1;
        }

        /*********************************************************************/
        /*************长整型IP地址转字节数组IP地址************/
        static byte[] getBytesIpv4Address(long _longAddressBytes) {
            byte[] ipv4Address = new byte[4];
            // Each mask keeps one byte of the lower 32 bits before it is shifted down, so
            // 167772161 becomes {10,0,0,1}, the inverse of getLongIpv4Address.
            ipv4Address[0] = (Byte)((_longAddressBytes & 4278190080) >> 24);
            ipv4Address[1] = (Byte)((_longAddressBytes & 16711680) >> 16);
            ipv4Address[2] = (Byte)((_longAddressBytes & 65280) >> 8);
            ipv4Address[3] = (Byte)((_longAddressBytes & 255));
            return ipv4Address;
        }

        /*********************************************************************/
        /******************获取IPv4网络地址信息********************************/
        static System.Net.NetworkInformation.UnicastIPAddressInformation getAddressFamilyInformation() {
            System.Net.NetworkInformation.UnicastIPAddressInformation result = null;

            return result;
        }

        /******************获取本机或局域网IP地址********************************/
        static IPAddress getLocalIPAddress(System.Net.NetworkInformation.UnicastIPAddressInformation _unicastIPAddressInformation) {
            IPAddress result = null;

            IPHostEntry HostInfo = Dns.GetHostEntry(Dns.GetHostName());

            // Scans addresses in the order DNS returns them, considering IPv4 entries only.
            foreach(IPAddress Address in HostInfo.AddressList) {
                if(Address.AddressFamily == AddressFamily.InterNetwork) {
                    result = Address;
                    // A loopback entry is kept as the fallback, but the scan goes on. The result
                    // is the first non-loopback IPv4 address, else the last IPv4 loopback seen, or
                    // null if there is no IPv4 entry.
                    if(!IPAddress.IsLoopback(Address)) {
                        break;
                    }
                }
            }

            return result;
        }

        /*************获取局域网子网掩码************/
        static public IPAddress localSubnetMaskTemp = null;
        static IPAddress getLocalSubnetMask(System.Net.NetworkInformation.UnicastIPAddressInformation _unicastIPAddressInformation) {
            IPAddress result = null;

            string mask = string.Empty;
            string ssid = string.Empty;
            int rssi = 0;
            ObtainWiFiInfo(ref mask, ref ssid, ref rssi);
            if (!string.IsNullOrEmpty(mask))
                result = System.Net.IPAddress.Parse(mask);
            else
            {
                byte[] maskBytes = new byte[4];
                maskBytes[0] = 255;
                maskBytes[1] = 255;
                maskBytes[2] = 255;
                maskBytes[3] = 0;
                result = new System.Net.IPAddress(maskBytes);
            }

            return result;
        }

        /*******************获取局域网子网IP头部***********************/
        static IPAddress getLocalSubnetIpHead(IPAddress _localIP, IPAddress _localSubnetMask) {
            IPAddress result = null;
            // Returns null if either input is null.
            if(_localIP != null && _localSubnetMask != null) {
                byte[] localIPBytes = _localIP.GetAddressBytes();
                byte[] localSubnetMaskBytes = _localSubnetMask.GetAddressBytes();
                byte[] localSubnetHeadBytes = new byte[localIPBytes.Length];

                // If the lengths differ, the loop is skipped and the result is an all-zero address
                // as long as the IP.
                if(localIPBytes.Length == localSubnetMaskBytes.Length) {
                    /*相与运算法则
                     * 0 × 0==0 第0位==0
                     * 0 × 1==0 第0位==0
                     * 1 × 0==0 第0位==0
                     * 1 × 1==1 第0位==1*/
                    for(int i = 0; i < localIPBytes.Length; i++) {
                        localSubnetHeadBytes[i] = (byte)(localIPBytes[i] & localSubnetMaskBytes[i]);
                    }
                }

                result = new System.Net.IPAddress(localSubnetHeadBytes);
            }

            return result;
        }

        /***********************获取局域网IP个数************************************/
        static long getLocalHostsCountMax(IPAddress _localSubnetMask) {
            // The host count is the inverted mask read as a big-endian number plus one.
            long result = 0;
            if(_localSubnetMask != null) {
                byte[] localSubnetMaskBytes = _localSubnetMask.GetAddressBytes();
                byte[] localSubnetMaskBytesInvert = new byte[localSubnetMaskBytes.Length];

                for(int i = 0; i < localSubnetMaskBytes.Length; i++) {
                    localSubnetMaskBytesInvert[i] = (byte)(~localSubnetMaskBytes[i]);
                }

                for(int i = 0; i < localSubnetMaskBytes.Length; i++) {
                    result += localSubnetMaskBytesInvert[i] << 8 * (localSubnetMaskBytesInvert.Length - 1 - i);
                }

                if(result != 0) {
                    result++;
                }
            }

            return result;
        }

        /// <summary>
        /// 通过Android获取WiFi信息
        /// </summary>
        static public void ObtainWiFiInfo(ref string mask, ref string ssid, ref int rssi)
        {
            // Reaches the current Unity activity through the Java bridge. The using blocks dispose
            // each Java object reference once it has been read.
            using (var objActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                    // Asks the activity for the system Wi-Fi service, then reads the current
                    // connection's SSID and signal strength from it.
                    using (var objWifi = objActivity.Call<AndroidJavaObject>("getSystemService", "wifi"))
                    {
                        using (var objConnectionInfo = objWifi.Call<AndroidJavaObject>("getConnectionInfo"))
                        {
                            ssid = objConnectionInfo.Call<string>("getSSID");
                            // The signal strength is read only when an SSID is present; otherwise
                            // rssi keeps the caller's value.
                            if (!string.IsNullOrEmpty(ssid))
                            {
                                rssi = objConnectionInfo.Call<int>("getRssi");
                                // Android :(RSSI - 100)，如果结果范围{-100 dBm， 0 dBm}
                                // iOS: 1 ~ 100
                                if(rssi < 0) {
                                    // Maps negative dBm readings onto a 0 to 100 scale: -50
                                    // becomes 100, -60 becomes 80, and -100 becomes 0. Values of
                                    // zero or above are left as they are.
                                    rssi = 2 * (100 + rssi);
                                }
                            }
                        }
                        // The mask is requested even when there is no SSID, so mask and SSID are
                        // set independently.
                        using (AndroidJavaClass cls = new AndroidJavaClass(PlayLinkUtils.ANDROID_JAVA_CUSTOM_SPLASH)) {
                            var instance = cls.GetStatic<AndroidJavaObject>("mInstance");
                            string m = instance.Call<string>("GetSubnetMaskInt");
                            mask = m;
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    // On failure, ssid carries the exception text, and mask keeps whatever value
                    // it had, which is empty for getLocalSubnetMask.
                    ssid = e.ToString();
                }
            }
        }

        #region 发送评分
        /**********************************************/
        /*@summary 应用评价
         * @return true-支持评价，false-不支持评价*/
        #endregion
        static public bool RequestReview() {
            bool result = false;

            return result;
        }

        #region 跳转到应用介绍页面给与用户评价
        /****************************************************/
        /*@summary 跳转到应用介绍页面*/
        #endregion
        static public void GoToAppStore() {
            Application.OpenURL("market://details?id=" + ANDROID_PACKAGE_NAME);
        }

        /****************************************************************/
        /*@summary 跳转到应用市场给与好评*/
        static public void GoToAppStoreToRateUs() {
            Application.OpenURL("market://details?id=" + ANDROID_PACKAGE_NAME);
        }
    }

    public static class IPAddressExtensions {
        public static IPAddress GetBroadcastAddress(this IPAddress address, IPAddress subnetMask) {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if(ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for(int i = 0; i < broadcastAddress.Length; i++) {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
            }
            return new IPAddress(broadcastAddress);
        }

        public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress subnetMask) {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            // Mixing an IPv4 address with an IPv6 mask, or the reverse, throws instead of
            // combining bytes of different lengths.
            if(ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for(int i = 0; i < broadcastAddress.Length; i++) {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] & (subnetMaskBytes[i]));
            }
            return new IPAddress(broadcastAddress);
        }

        public static bool IsInSameSubnet(this IPAddress address2, IPAddress address, IPAddress subnetMask) {
            IPAddress network1 = address.GetNetworkAddress(subnetMask);
            IPAddress network2 = address2.GetNetworkAddress(subnetMask);

            return network1.Equals(network2);
        }
    }
}
