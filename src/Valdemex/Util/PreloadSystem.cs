/*
 * Loads Unity resources ahead of use and caches them by path. Register and RegisterWithFullUrl put
 * a path and type into queue. Each FixedUpdate, checkQueue starts one asynchronous load at a time
 * through loadResource, which moves the path through queue_processing into cachePool and emits
 * PreloadReadyEvent once both are empty. The Get methods return a cached object, or load one
 * synchronously and cache it, keeping textures, menu prefabs and atlases in dictionaries of their
 * own. Suspending puts an unfinished load back into the queue so it restarts on resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valdemex.Components;
using Valdemex.Util;

namespace Valdemex.Util
{
    public class PreloadSystem : SimpleSingleton<PreloadSystem>
    {
        /// <summary>
        /// cacheMenuItem, cacheAtlasPool and cacheTexturePool are kept apart from cachePool, so the
        /// queue and checkCacheExist never see what they hold.
        /// </summary>
        private Dictionary<string, GameObject> cacheMenuItem;
        private Dictionary<string, UnityEngine.Object> cachePool;
        private Dictionary<string, System.Type> queue;
        private List<string> queue_processing;
        private Dictionary<string, bool> objectPoolDic;
        private Dictionary<string, UIAtlas> cacheAtlasPool;
        private Dictionary<string, Texture> cacheTexturePool;
        private bool pauseLoading;
        private string preUrl;
        public bool IsShownByPreload {get;private set;}
        private ResourceRequest resourceRequest;
        private System.Type resourceType;
        private string resourceUrl;

        public PreloadSystem()
        {
            ClassNameTag = "PreloadSystem";
        }

        protected override void OnAwake ()
        {
            Info("OnAwake");
            Singleton<RootScript>.Instance.Register(ClassNameTag, this);
            // The collections exist only after OnAwake; FixedUpdate skips its work until queue is
            // created.
            cacheMenuItem = new Dictionary<string, GameObject>();
            cachePool = new Dictionary<string, UnityEngine.Object>();
            queue = new Dictionary<string, Type>();
            queue_processing = new List<string>();
            objectPoolDic = new Dictionary<string, bool>();
            cacheAtlasPool = new Dictionary<string, UIAtlas>();
            cacheTexturePool = new Dictionary<string, Texture >();
        }

        public override void FixedUpdate ()
        {
            if (queue == null)
                return;
            checkQueue();
        }

        public void UpdateThePreUrl(string _preUrl)
        {
            preUrl = _preUrl;
        }
        public void Register (string _url, Type _type = null)
        {
            // preUrl is prefixed exactly as given, with no separator added: preUrl "Theme/" and
            // "Card" give "Theme/Card". A path that is already cached, queued or loading is not
            // queued again.
            _url = preUrl + _url;
            if(checkCacheExist(_url))
            {
                queue.Add(_url,_type);
            }
        }
        public bool RegisterWithFullUrl(string _url, Type _type = null)
        {
            // Returns false when the path was queued, and true when it was already cached, queued
            // or loading.
            if(checkCacheExist(_url))
            {
                queue.Add(_url, _type);
                return false;
            }
            else
            {
                return true;
            }
        }
        private bool checkCacheExist(string _url)
        {
            // Returns true only when the path is absent from cachePool, queue and
            // queue_processing, and otherwise logs which one holds it.
            if (cachePool.ContainsKey(_url))
            {
                Info("Register Error! Exist key !");
                Info("the Key is: " + _url);
                return false;
            }
            if (queue.ContainsKey(_url))
            {
                Info("Register Error! Key already in queue!");
                Info("the Key is: " + _url);
                return false;
            }
            if (queue_processing.IndexOf(_url) >= 0)
            {
                Info("Register Error! Key already in queue_processing!");
                Info("the Key is: " + _url);
                return false;
            }
            return true;
        }

        public Texture GetTexture(string _url)
        {
            if (cacheTexturePool.ContainsKey(_url) == true)
            {
                return cacheTexturePool[_url];
            }

            // A missing resource loads as null and that null is cached, so later calls for the
            // path return null without loading again.
            Texture rc = Resources.Load<Texture>(_url);
            cacheTexturePool.Add(_url, rc);
            return rc;
        }

        public GameObject GetMenuPrefab(string _url)
        {
            if (cacheMenuItem.ContainsKey(_url) == true)
            {
                return cacheMenuItem[_url];
            }
            GameObject rc = Resources.Load<GameObject>(_url);
            cacheMenuItem.Add(_url, rc);
            return rc;
        }

        public void CheckPreload()
        {
            // Emits PreloadReadyEvent on each call made while nothing is queued or loading, so
            // repeated calls emit it repeatedly.
            if (queue.Count == 0 && queue_processing.Count == 0)
            {
                Info("PRELOADING completed");

                (new PreloadReadyEvent()).Emit();
            }
            else
            {
                Info("PRELOADING in progress");
            }
        }


        public UIAtlas GetAtlas(string _url)
        {
            if (cacheAtlasPool.ContainsKey(_url) == true)
            {
                return cacheAtlasPool[_url];
            }

            UIAtlas atlas = Resources.Load<UIAtlas>(_url);
            cacheAtlasPool.Add(_url, atlas);
            return atlas;
        }

        public UnityEngine.Material GetMaterial(string _url)
        {
            if (cachePool.ContainsKey(_url) == true)
            {
                return cachePool[_url] as UnityEngine.Material;
            }

            // A synchronous load takes the path out of the queue so the preload does not load it
            // twice. A path already in queue_processing still finishes its async load, which then
            // finds the key present and leaves the cached object as it is.
            if (queue.ContainsKey(_url) == true)
            {
                queue.Remove(_url);
            }

            UnityEngine.Material rc = Resources.Load<UnityEngine.Material>(_url);
            cachePool.Add(_url, rc);
            return rc;
        }



        public GameObject GetPrefab (string _url)
        {
            if (cachePool.ContainsKey(_url) == true)
            {
                return cachePool[_url] as GameObject;
            }

            if (queue.ContainsKey(_url) == true)
            {
                queue.Remove(_url);
            }

            GameObject rc = Resources.Load<GameObject>(_url);
            cachePool.Add(_url, rc);
            return rc;
        }
        
        private Coroutine loadCoroutine;
        void checkQueue ()
        {
            if (pauseLoading)
            {
                return;
            }

            if (queue.Count == 0)
            {
                return;
            }

            if (queue_processing.Count > 0)
            {
                return;
            }

            // Dictionary key order is not defined by contract, so the first key is whichever the
            // dictionary enumerates first. Only one load runs at a time, because any entry in
            // queue_processing makes this method return early.
            List<string> keys = new List<string>(queue.Keys);
            string key = keys[0];
            System.Type type = queue[key];
            queue.Remove(key);
            loadCoroutine = StartCoroutine(loadResource(key, type));
        }
        
        public bool CheckPreloadNothingNeed()
        {
            if (queue.Count != 0 || queue_processing.Count != 0)
            {
                return false;
            }
            return true;
        }

        public void PreloadPauseMenu()
        {
            RegisterWithFullUrl("Prefabs/InGame/PauseMenuScene");
        }

        public void PreloadCard()
        {
            RegisterWithFullUrl("Theme/Common/GFX/Card_Shadow_Mid");
            RegisterWithFullUrl("Theme/Common/GFX/Card_Shadow");
            RegisterWithFullUrl("Theme/Common/Cards/Common_Card");
            RegisterWithFullUrl("Theme/Common/Cards/CardsMesh");

            // The Classic theme uses only the common assets; any other theme also queues its own
            // mesh, whose path is built from the theme's enum name.
            if(GallaNix.ThemeManager.Instance.CurrentTheme != UNO.Theme_Enum.Classic)
            {
                string ThumeName = GallaNix.ThemeManager.Instance.CurrentTheme.ToString();
                RegisterWithFullUrl("Theme/" + ThumeName + "/Cards/" + ThumeName +"_CardsMesh");
            }

            {
                // Each popup is loaded synchronously, spawned through ObjectPool and handed
                // straight back with Recycle, without going through the preload queue.
                ObjectPool.Recycle(ObjectPool.Spawn(Resources.Load<GameObject>
                                   ("Theme/Common/Popup/ChallengeDraw4")));
                ObjectPool.Recycle(ObjectPool.Spawn(Resources.Load<GameObject>
                                   ("Theme/Common/Popup/PlayOrKeep")));
            }
        }

        private IEnumerator loadResource (string _url, Type _type)
        {
            // The path is marked as loading before the request starts; the type defaults to
            // GameObject when Register left it null.
            queue_processing.Add(_url);
            if (_type == null)
                _type = typeof(GameObject);

            // These fields describe the single load in flight, which matches checkQueue's
            // one-at-a-time rule, and they let OnSuspend requeue it.
            resourceType = _type;
            resourceUrl = _url;
            resourceRequest = Resources.LoadAsync(_url, _type);
            if (resourceRequest == null)
            {
                UnityEngine.Debug.LogError("Failed to load " + _url);
                yield break;
            }
            // Polls each frame until progress reaches 1, or until OnSuspend sets resourceRequest
            // to null. In that case the coroutine ends without caching, and the path is already
            // back in the queue.
            while (resourceRequest != null && resourceRequest.progress < 1.0F)
            {
                yield return 0;
            }

            if (resourceRequest == null)
            {
                yield break;
            }

            queue_processing.Remove(_url);
            // Readiness is judged after this path leaves queue_processing, so the last load to
            // finish emits PreloadReadyEvent.
            if (queue_processing.Count == 0 && queue.Count == 0)
            {
               new PreloadReadyEvent().Emit();
            }

            if (cachePool.ContainsKey(_url) == true)
            {
            }
            else
            {
                cachePool.Add(_url, resourceRequest.asset);
                Info("Resource Added: " +_url);
            }

            resourceRequest = null;
        }

        public bool cacheGameObject(GameObject _obj, string _url)
        {
            // Returns false for a null object or for a path already cached, leaving the existing
            // entry in place.
            if (_obj == null)
            {
                return false;
            }
            
            if(cachePool.ContainsKey(_url))
            {
                return false;
            }
            cachePool.Add(_url, _obj);
            return true;
        }

        public override void OnSuspend ()
        {
            this.EnterBackground();
            pauseLoading = true;

            // Only a load still in progress is undone. Nulling the request makes loadResource stop
            // at its next poll, and the path moves from queue_processing back to queue, to start
            // again once OnResume clears pauseLoading.
            if (resourceRequest != null && resourceRequest.isDone == false)
            {
                resourceRequest = null;
                queue_processing.Remove(resourceUrl);
                queue.Add(resourceUrl, resourceType);
            }
        }

        public override void OnResume (double elapsed)
        {
            this.EnterForeground();
            pauseLoading = false;
        }

        private void OnQuitMatch(QuitMatchEvent _evt)
        {
            // Drops all queued and in-progress paths and stops the running load; anything already
            // cached stays.
            if(queue != null)
            {
                queue.Clear();
            }

            if(queue_processing != null)
            {
                queue_processing.Clear();
            }

            StopAllCoroutines();

        }


    }
}
