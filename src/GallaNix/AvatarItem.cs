/*
 * Shows a player's avatar as an AI sprite, a profile texture or a video feed. Start caches child
 * objects and sets componentInited, and SetData stores the PlayerDef and sets dataInited.
 * LateUpdate runs realInit once both flags are set, so SetData may come before or after Start. AI
 * players get the sprite named by AITextureName. Other players use the texture found through
 * PlaylinkPlayerManager by PlayerUid, or, when there is none, a sprite named from
 * GetPlaylinkTexture or "DefaultPlayer".
 */
using System;
using UnityEngine;
using Valdemex.Util;
using GamepadInput;

namespace GallaNix
{
public class AvatarItem : MonoBehaviour {

	public GameObject Portrait;
	public GameObject Video;
	
	// local cache
	private GameObject IconAI = null;
	private GameObject IconProfile = null;
	private GameObject VideoPlane = null;
	private bool componentInited = false;
	private bool dataInited = false;
	private string LogTag = "AvatarItem";
	private PlayerDef playerDef;

	void OnDestroy()
	{
		componentInited = false;
		dataInited = false;
		Portrait = null;
		Video = null;
		IconAI = null;
		VideoPlane = null;
		IconProfile = null;
		playerDef = null;
	}

	void Start()
	{
		if (null != Portrait)
		{
			// Once HUD exists, both HUD/IconAI and HUD/Portrait must exist too, because
			// .gameObject is read from each Find result.
			Transform t = Portrait.transform.Find("HUD");
			if (null != t)
			{
				IconAI = Portrait.transform.Find("HUD/IconAI").gameObject;
				IconProfile = Portrait.transform.Find("HUD/Portrait").gameObject;
			}
		}

		if (Video != null)
		{
			VideoPlane = Video.transform.Find("VideoPlane").gameObject;
		}

		componentInited = true;
	}

	void LateUpdate()
	{
		if (componentInited && dataInited){
			realInit();
		}
	}

	public void SetData(PlayerDef _def){
		playerDef = _def;
		dataInited = true;
	}

	private void realInit()
	{
		// Cleared first so each SetData triggers exactly one refresh.
		dataInited = false;

		if( playerDef.Type == PlayerDef.PlayerType.AI )
		{
			showAIImage();
		}
		else
		{
			Texture2D texture = null;
            PlaylinkPlayerInfo info = SimpleSingleton<PlaylinkPlayerManager>.Instance.GetPlaylinkPlayerInfo(playerDef.PlayerUid);
            
            if (info != null)
            {
                texture = info.GetTexture();
			}

			// On an inactive object nothing is loaded, and since dataInited is already cleared,
			// the portrait waits for the next SetData.
			if ( gameObject.activeSelf )
			{
				loadPlayerPortrait(texture);
			}
		}

	}

	/// <summary>
	/// Fallback sprite view used when no profile texture is available.
	/// </summary>
	void showNonHostImage()
	{
		if (Video != null)
		{
			Video.SetActive(false);
		}

		Portrait.SetActive( true );
		IconProfile.SetActive(false);
		IconAI.SetActive(true);
		UISprite sprite = IconAI.GetComponent<UISprite>();

		string iconName = String.Empty;

		if( playerDef.Type == PlayerDef.PlayerType.AI ){
			showAIImage();
		}else{
            PlaylinkPlayerInfo info = SimpleSingleton<PlaylinkPlayerManager>.Instance.GetPlaylinkPlayerInfo(playerDef.PlayerUid);
            string avatarName = info != null ? info.GetPlaylinkTexture() : null;
			// A null or empty avatar name falls back to the "DefaultPlayer" sprite.
			iconName = string.IsNullOrEmpty(avatarName) ? "DefaultPlayer" : avatarName;
		}

		sprite.spriteName = iconName;
	}



	void showAIImage()
	{

		if (playerDef.Type == PlayerDef.PlayerType.AI)
		{
			if (Video != null)
			{
				Video.SetActive(false);
			}
			Portrait.SetActive( true );
			IconProfile.SetActive(false);
			IconAI.SetActive(true);
			UISprite sprite = IconAI.GetComponent<UISprite>();
			string iconName = String.Empty;

		
			iconName = playerDef.AITextureName;
            Debug.Log("showAIImage-" + iconName);
			sprite.spriteName = iconName;
		}
	}


	/// <summary>
	/// With a texture, puts it on IconProfile's UITexture; with null, falls back to
	/// showNonHostImage.
	/// </summary>
	protected void loadPlayerPortrait(Texture2D _texture = null)
	{
		if(Video != null){
			Video.SetActive(false);
		}

		Portrait.SetActive( true );

		if (IconAI != null)
		{
			IconAI.SetActive(false);
		}

		if (IconProfile != null)
		{
			IconProfile.SetActive( true );
		}

		Texture2D texture = _texture;
		
		if (null != texture)
		{
			UITexture uiTexture = IconProfile.GetComponent<UITexture>();
			if (null != uiTexture)
			{
				uiTexture.mainTexture = texture;
				// Scales so the texture height fits the widget: a 128-high widget and a 256-high
				// texture give 0.5.
				float scale = (float)uiTexture.height / (float)texture.height;

				IconProfile.transform.localScale = new Vector3(scale, scale, scale);
			}



		}else{
			showNonHostImage();
		}
	}

	/// <summary>
	/// Does nothing without a Video object; otherwise hides the portrait and relies on VideoPlane
	/// cached in Start.
	/// </summary>
	public void ShowVideo(Texture _videoTexture)
	{
		if (Video == null)
		{
			return;
		}
		Video.SetActive(true);
		Portrait.SetActive(false);

		VideoPlane.GetComponent<MeshRenderer>().material.mainTexture = _videoTexture;
		VideoPlane.GetComponent<MeshRenderer>().material.SetVector("colorCoeff", new Vector4(1f, 1f, 1f, 1f));
		// A 0.5 by 0.5 scale samples half the width and half the height of the texture.
		VideoPlane.GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(0.5f, 0.5f));

	}
}
}
