/*
 * Static helpers for Unity objects and coroutines: putting a whole hierarchy on one layer, running
 * an action after a delay that can ignore the time scale, joining a sequence into text, and
 * comparing doubles. DelayToInvokeDo needs a running RootScript singleton to host its unscaled
 * wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Valdemex.Util;
using UnityEngine;

namespace GallaNix
{
    public class Misc
    {
        public static void SetLayerRecursively(GameObject _target,int _layerNumber)
        {
            // Passing true includes inactive children, and the array also holds _target's own
            // Transform, so the root gets the new layer too.
            Transform[] currentTransforms = _target.GetComponentsInChildren<Transform>(true);
            for(int i = 0;i < currentTransforms.Length;++i)
            {
                Transform childTransform = currentTransforms[i];
                childTransform.gameObject.layer = _layerNumber;
            }
        }
        public static IEnumerator DelayToInvokeDo (Action action, float delaySeconds,bool ignoreTimeScale = false)
        {
            // WaitForSeconds follows Time.timeScale, so with ignoreTimeScale set the wait runs
            // WaitForRealSeconds instead, which keeps counting while timeScale is 0.
            if (ignoreTimeScale)
            {
                yield return Singleton<RootScript>.Instance.StartCoroutine(WaitForRealSeconds(delaySeconds));
            }
            else
            {
                yield return new WaitForSeconds(delaySeconds);
            }
            
            action();
        }

        public static IEnumerator WaitForRealSeconds(float time)
        {
            float start = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < start + time)
            {
                yield return null;
            }
        }

        public static string BuildString<T>(IEnumerable<T> value)
        {
            var str = string.Empty;
            foreach (var item in value)
            {
                // Each item goes after a space and ends with a newline, so items 1 and 2 give "
                // 1\n 2\n".
                str = string.Format("{0} {1}\n", str, item);
            }
            return str;
        }

        public static bool FloatEqual(double _a, double _b)
        {
            return Math.Abs(_a - _b) <= double.Epsilon;
        }
    }
}
