/*
 * Runs the splash screen and then switches to the title scene. InitContext gives the
 * SplashScreenView two actions: the finish handler and BootCtrl's EnqueueSplashItems. When the
 * view reports that it is done, a coroutine on the RootScript instance loads TitleScene in the
 * background. It activates the scene only once loading reaches 0.9 and BootCtrl has finished
 * building the splash screen, and then it closes this context.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using Valdemex.Util;
using UnityEngine.SceneManagement;

namespace GallaNix
{
    public class SplashScreenContext : BaseContext
    {
        
        public SplashScreenContext()
        {
           
        }

        public override void  InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera
            , List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            // ViewObject must carry a SplashScreenView as its IView for the cast below to yield a
            // usable view.
            base.InitContext(_viewName, _viewIns,_depth , _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            (ViewObject.transform.GetComponent<IView>() as SplashScreenView).InitSplashViewParams(
                new Action(SplashScreenFinishDispalyHandler),
                new Action(BootCtrl.Instance.EnqueueSplashItems));
        }        

        private void SplashScreenFinishDispalyHandler()
        {
            // The loading loop runs as a coroutine started on the RootScript singleton.
            Singleton<RootScript>.Instance.StartCoroutine(LoadingTitleScreen());
        }

        private IEnumerator LoadingTitleScreen()
        {
            AsyncOperation ao = SceneManager.LoadSceneAsync("TitleScene");

            // With activation held off, Unity stops progress at 0.9 until allowSceneActivation
            // becomes true, so 0.9 means the scene is loaded and waiting.
            ao.allowSceneActivation = false;
            ao.priority = 1;

            // Both conditions must hold before the loop ends. For example, if progress is 0.9 but
            // BootCtrl has not finished, the loop still waits one more frame and checks again.
            while (ao.progress < 0.9f || !BootCtrl.Instance.IsFinishedBuildSplashScreen())
            {
                yield return new WaitForEndOfFrame();
            }
            ao.allowSceneActivation = true;
            // The scene is activated first, and then this context is closed with eUIViewName.None.
            CloseMe(eUIViewName.None);
        }
    }
}
