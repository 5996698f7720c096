/*
 * Plays the splash sequence when the view opens. It hides the EpilepsyWarning child, sets the
 * tween to fade from opaque to clear over 0.25 s, and starts a coroutine that steps through
 * SplashScreenConfigs. The coroutine then fades and calls the finish callback once. The callbacks
 * come from InitSplashViewParams, which must be called before OpenView to take effect.
 */
using UnityEngine;
using System.Collections;
using UIFramework;
using System.Collections.Generic;
using System;

namespace GallaNix
{
    public class SplashScreenView : UIFramework.BaseView<SplashScreenContext>
    {
        [Serializable]
        public struct SplashScreenData
        {
            public string SplashScreenName;
            public float EverySplashScreenStayTime;
        }

        public List<SplashScreenData> SplashScreenConfigs;

        public UITexture SplashScreenPicture;
        public TweenAlpha SplashScreenTweenAlpha;
        
        private System.Action m_splashScreenFinishDispalyCallback = null;
        private System.Action m_finishedDisaplayOneLogoCallback = null;

        public SplashScreenView()
        {

        }

        public override void OpenView()
        {
            base.OpenView();

            startSplashScreen();
        } 

        private void startSplashScreen()
        {
            transform.Find("EpilepsyWarning").gameObject.SetActive(false);

            SplashScreenTweenAlpha.from = 1.0f;
            SplashScreenTweenAlpha.to = 0.0f;
            SplashScreenTweenAlpha.duration = 0.25f;
            SplashScreenTweenAlpha.style = UITweener.Style.Once;
            StartCoroutine(PlaySplashScreen());
        }

        private void Update()
        {
            // Clears the color buffer to black every frame, leaving depth untouched.
            GL.Clear(false, true, Color.black);
        }

        public void InitSplashViewParams(System.Action _finishCb, System.Action _displayLogoCb)
        {
            m_splashScreenFinishDispalyCallback = _finishCb;
            m_finishedDisaplayOneLogoCallback = _displayLogoCb;
        }

        IEnumerator PlaySplashScreen()
        {
            for (int i = 0; i < SplashScreenConfigs.Count; i++)
            {
                // The first entry only fires the per-logo callback: no texture is loaded and its
                // stay time is not waited.
                if (i == 0)
                {
                    if(null != m_finishedDisaplayOneLogoCallback)
                    {
                        m_finishedDisaplayOneLogoCallback();
                    }
                }
                else
                {
                    SplashScreenPicture.mainTexture = Resources.Load<Texture2D>(SplashScreenConfigs[i].SplashScreenName);
                    SplashScreenPicture.MakePixelPerfect();

                    if (null != m_finishedDisaplayOneLogoCallback)
                    {
                        m_finishedDisaplayOneLogoCallback();
                    }

                    // Example: entries with stay times 2 and 3 give a single wait of 3 s, so the
                    // fade starts about 3 s after opening.
                    yield return new WaitForSeconds(SplashScreenConfigs[i].EverySplashScreenStayTime);
                }
            }

            m_finishedDisaplayOneLogoCallback = null;

            SplashScreenTweenAlpha.PlayForward();

            // The finish callback runs 0.03 s into the 0.25 s fade, not after it ends; with an
            // empty config list the loop is skipped and this happens almost at once.
            yield return new WaitForSeconds(0.03f);

            if (null != m_splashScreenFinishDispalyCallback)
            {
                m_splashScreenFinishDispalyCallback();
                m_splashScreenFinishDispalyCallback = null;
            }
        }

       
    }
}
