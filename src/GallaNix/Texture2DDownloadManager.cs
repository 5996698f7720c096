/*
 * Downloads textures by URL and caches them, notifying every callback that asked for the same URL.
 * GetTexture answers from the cache synchronously; otherwise it adds the callback to a per-URL
 * multicast delegate and starts a coroutine. When the download ends, handleDownload takes the
 * combined callbacks, removes the entry and calls them with the texture, or with null on failure.
 * Only successful downloads enter the cache, so a failed URL is fetched again on the next request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valdemex.Util;

namespace GallaNix
{
	public class Texture2DDownloadManager : SimpleSingleton<Texture2DDownloadManager>
	{
		public delegate void DownloadCallback(string _textureUrl, Texture2D _texture);
		
		/// <summary>
		/// Initial size of the texture that each downloaded image is loaded into.
		/// </summary>
		public static int TEXTURE_DEFUALT_WIDTH = 200;
		public static int TEXTURE_DEFUALT_HEIGHT = 200;
		/// <summary>
		/// Per-URL listeners combined into one multicast delegate; an entry exists only while that
		/// URL has callers waiting.
		/// </summary>
		private Dictionary<string, DownloadCallback> m_downloadListeners = new Dictionary<string, DownloadCallback>();
		private Dictionary<string, Texture2D> m_textures = new Dictionary<string, Texture2D>();
		
		public Texture2DDownloadManager()
		{                       
		}
		
		protected override void OnAwake()
		{
			base.OnAwake();
		}
		
		private void addDownloadListener(string _textureUrl, DownloadCallback _downloadCallback)
		{
			if(m_downloadListeners.ContainsKey(_textureUrl))
			{
				// Delegate += appends, so callers are later invoked in the order in which they
				// asked.
				m_downloadListeners[_textureUrl] +=_downloadCallback;
			}
			else
			{
				m_downloadListeners.Add(_textureUrl, _downloadCallback);
			}
		} 
		
		/// <summary>
		/// With no callback the whole entry for the URL is dropped; with one, only that callback is
		/// removed, and the key goes once none remain.
		/// </summary>
		private void removeDownloadListener(string _textureUrl, DownloadCallback _downloadCallback = null)
		{	
			if(m_downloadListeners.ContainsKey(_textureUrl))
			{
				if(_downloadCallback != null)
				{
					DownloadCallback l_dcb = m_downloadListeners[_textureUrl];
					l_dcb -= _downloadCallback;
					
					if(l_dcb == null)
					{
						m_downloadListeners.Remove(_textureUrl);
					}
					else
					{
						m_downloadListeners[_textureUrl] = l_dcb;
					}
				}
				else
				{
					m_downloadListeners.Remove(_textureUrl);
				}
			}
		}
		
		public void GetTexture(string _textureUrl, DownloadCallback _downloadCallback)
		{
			if(m_textures.ContainsKey(_textureUrl))
			{
				if(_downloadCallback != null)
				{
					_downloadCallback(_textureUrl, m_textures[_textureUrl]);
				}
			}
			else
			{
				// Each uncached call starts its own download, even while one for the same URL is
				// in flight. The first to finish calls all listeners gathered so far, and a later
				// finish only replaces the cached texture.
				addDownloadListener(_textureUrl, _downloadCallback);
				
				StartCoroutine(getTextureImp(_textureUrl));        
			}
		}
		
		IEnumerator getTextureImp(string _textureUrl)
		{
			WWW www = new WWW(_textureUrl);
			yield return www;
			
			if(!string.IsNullOrEmpty(www.error))
			{
				UnityEngine.Debug.LogWarning("DownloadTexture " + www.error);
				this.downloadFailed(_textureUrl);       
				yield break;  
			}
			
			// An empty response also counts as a failure, so callers get null rather than an empty
			// texture.
			if(www.bytesDownloaded == 0)
			{
				UnityEngine.Debug.LogWarning("DownloadTexture Error " + www.error);
				this.downloadFailed(_textureUrl);       
			}
			else
			{
				Texture2D l_texture2D = new Texture2D(TEXTURE_DEFUALT_WIDTH, TEXTURE_DEFUALT_HEIGHT, TextureFormat.DXT1, false);
				www.LoadImageIntoTexture(l_texture2D);
				this.downloadSuccess(_textureUrl, l_texture2D);
			}
		}
		
		private void downloadSuccess(string _textureUrl, Texture2D _texture)
		{        
			if(m_textures.ContainsKey(_textureUrl))
			{
				m_textures[_textureUrl] = _texture;
			}
			else
			{
				m_textures.Add(_textureUrl, _texture);
			}
			
			handleDownload(_textureUrl, _texture);
		}
		
		private void downloadFailed(string _textureUrl)
		{
			handleDownload(_textureUrl, null);
		}
		
		private void handleDownload(string _textureUrl, Texture2D _texture)
		{        
			if(m_downloadListeners.ContainsKey(_textureUrl))
			{
				// The delegate is read and its entry removed before invoking, so a callback that
				// asks for the same URL is handled afresh rather than joining this call.
				DownloadCallback l_im = m_downloadListeners[_textureUrl];      
				removeDownloadListener(_textureUrl);        
				
				if(l_im != null)
				{
					l_im(_textureUrl, _texture);
				}
			}
		}    
	}
}
