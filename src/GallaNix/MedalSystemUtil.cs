/*
 * Turns a mission picture name into a sprite name by trimming filter characters.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GallaNix
{
    public class MedalSystemUtil
    {

        private static char[] m_nameFilter = new char[] { '/', '?', '<', '>', '\\', ':', '*', '|', '\"' };

        /// <summary>
        /// Trim removes these characters only at the two ends. For example, "/icon/" becomes
        /// "icon", while "a/b" stays "a/b".
        /// </summary>
        public static string GetIconName(string _name)
        {
            string result = _name;
            // remove special character from path and file name
            if (_name.IndexOfAny(m_nameFilter) >= 0)
            {
                result = _name.Trim(m_nameFilter);
            }
            return result;
        }

    }
}
