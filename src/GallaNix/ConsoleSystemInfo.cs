/*
 * Holds one console system's name, network endpoint and Wi-Fi name, and orders such records by
 * name through the non-generic IComparer interface.
 */
using System;
using System.Net;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace GallaNix
{
    [Serializable]
    public class ConsoleSystemInfo : System.Collections.IComparer
    {
        public string ConsoleSystemName;
        /// <summary>
        /// NonSerialized, so serializers that honor this attribute skip the endpoint and a
        /// deserialized copy has it null.
        /// </summary>
        [NonSerialized]
        public IPEndPoint ConsoleSystemIP;
        public string WifiName;

        public int Compare(object x, object y)
        {
            ConsoleSystemInfo _x = x as ConsoleSystemInfo;
            ConsoleSystemInfo _y = y as ConsoleSystemInfo;

            // Both arguments must be ConsoleSystemInfo with a non-null name, or the cast leaves
            // null and this throws.
            return _x.ConsoleSystemName.CompareTo(_y.ConsoleSystemName);
        }
    }
}
