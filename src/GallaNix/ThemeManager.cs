using System.Collections.Generic;
using System;
using UnityEngine;
using UNO;
using GallaNix.GamePlay;
using GallaNix.Localization;
using Valdemex.Util;

namespace GallaNix
{
	/// <summary>
	/// Theme manager.
	/// </summary>
	public class ThemeManager
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ThemeManager()
		{
			// Both caches start empty; each getter fills them lazily on first request for a key
			// and keeps entries for the life of the singleton.
			PrefabMap = new Dictionary<string, GameObject>();
			MaterialMap = new Dictionary<string, Material>();
		}

		#region Getter Setter

		/// <summary>
		/// Created lazily on first access to Instance; there is no locking, so first access is
		/// expected from the main thread.
		/// </summary>
		private static ThemeManager _instance;
		/// <summary>
		/// Singelton.
		/// </summary>
		public static ThemeManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ThemeManager();
				}

				return _instance;
			}
		}

		/// <summary>
		/// Current theme.
		/// </summary>
		public Theme_Enum CurrentTheme { get; private set; }

		/// <summary>
		/// Last theme.
		/// </summary>
		public Theme_Enum LastTheme { get; private set; }

		#endregion
		#region public method

		/// <summary>
		/// Set theme.
		/// </summary>
		/// <param name="value">Value.</param>
		public void SetTheme(Theme_Enum value)
		{
			CurrentTheme = value;
		}

		#endregion
		#region public method

		private void initThemeHelper()
		{
		}

		/// <summary>
		/// ls currrent theme is rabbids
		/// </summary>
		public bool IsRabbidsTheme()
		{
			return CurrentTheme == Theme_Enum.Rabbids;
		}


		/// <summary>
		/// ls currrent theme is classic
		/// </summary>
		public bool IsClassicTheme()
		{
			return CurrentTheme == Theme_Enum.Classic;
		}

		/// <summary>
		/// ls currrent theme is winter
		/// </summary>
		public bool IsWinterTheme()
		{
			return CurrentTheme == Theme_Enum.Winter;
		}

		/// <summary>
		/// Initialize.
		/// </summary>
		public void Initialize(bool _isTutorial = false)
		{
			InitThemeData(_isTutorial);
		}
		/// <summary>
		/// Initialize theme base data at start.
		/// </summary>
		public void InitThemeData(bool _isTutorial = false)
		{
			// Tutorial always runs on Classic, ignoring the theme chosen in the menu.
			if (_isTutorial)
			{
				CurrentTheme = Theme_Enum.Classic;
			}
			else
			{
				CurrentTheme = SimpleSingleton<MenuPlayLinkWrapper>.Instance.CurrentSelectedTheme;
			}

			initThemeHelper();

			// Must run after CurrentTheme is set, because the card logic type name is built from
			// the theme name.
			changeTheme();

		}

		/// <summary>
		/// Clears the theme setting.
		/// </summary>
		public static void ClearThemeSetting()
		{
			// Removes the saved theme preference keyed by the enum's type name.
			PlayerPrefs.DeleteKey(typeof(Theme_Enum).Name);
		}

		/// <summary>
		/// Change skybox.
		/// </summary>
		public void ChangeSkyBox()
		{
			GameObject skyboxCamera = GameObject.FindGameObjectWithTag("SkyBoxCamera");
			string skyboxPath = "Theme/Common/Skybox/Materials/SkyBox";
			Material material = PreloadSystem.Instance.GetMaterial(skyboxPath);

			// A missing camera tag or material is treated as fatal rather than leaving the
			// previous skybox in place.
			if (null == skyboxCamera || null == material)
			{
				throw new Exception("Can not load skybox material for theme: " + CurrentTheme.ToString());
			}

			skyboxCamera.GetComponent<Skybox>().material = material;
		}

		public void InitBoardLogic()
		{
		}

        #endregion
		#region private
		private void changeTheme()
		{
			// Classic uses the base logic directly; every other theme resolves a class by name and
			// fails if that class does not exist.
			if (CurrentTheme != Theme_Enum.Classic)
			{
				LoadThemeCardLogicManager();
			}
			else
			{
				themeCardLogicBase = new ThemeCardLogicBase();
			}
		}

		#endregion

		#region Pull

		private Dictionary<string, UnityEngine.Material> MaterialMap;//material map
		private Dictionary<string, GameObject> PrefabMap;//prefab map
		private string LogTag = "ThemeManager";//log tag

		/// <summary>
		/// Get prefab by its full url.
		/// </summary>
		/// <param name="url">URL.</param>
		public GameObject GetPrefabByFullUrl(string url)
		{
			// Cache keys are full resource paths, so the same prefab reached through different
			// getters shares one pool entry.
			if (PrefabMap.ContainsKey(url))
			{
				return PrefabMap[url].Spawn(Vector3.zero, Quaternion.identity);
			}

			GameObject temp = PreloadSystem.Instance.GetPrefab(url);

			if (temp == null)
			{
				throw new Exception(string.Format("Prefab {0} not exist", url));
			}

			// The pool is created once per prefab, on first load; later calls only spawn from it.
			temp.CreatePool();
			PrefabMap[url] = temp;

			return PrefabMap[url].Spawn(Vector3.zero, Quaternion.identity);
		}
		/// <summary>
		/// Get prefab from current theme path.
		/// </summary>
		/// <param name="url">URL.</param>
		public GameObject GetPrefab(string url)
		{
			// Example: theme Winter and url "Cards/X" give the key "Theme/Winter/Cards/X".
			string key = "Theme/" + CurrentTheme.ToString() + "/" + url;

			if (PrefabMap.ContainsKey(key))
			{
				return PrefabMap[key].Spawn(Vector3.zero, Quaternion.identity);
			}

			GameObject temp = PreloadSystem.Instance.GetPrefab(key);

			if (temp == null)
			{
				throw new Exception(string.Format("Prefab {0} not exist", key));
			}

			temp.CreatePool();
			PrefabMap[key] = temp;

			return PrefabMap[key].Spawn(Vector3.zero, Quaternion.identity);
		}


		/// <summary>
		/// Get prefab from common theme path.
		/// </summary>
		/// <returns>The prefab from common.</returns>
		/// <param name="url">URL.</param>
		public GameObject GetPrefabFromCommon(string url)
		{
			string key = "Theme/Common/" + url;

			if (PrefabMap.ContainsKey(key))
			{
				return PrefabMap[key].Spawn(Vector3.zero, Quaternion.identity);
			}

			GameObject temp = Valdemex.Util.PreloadSystem.Instance.GetPrefab(key);

			if (temp == null)
			{
				throw new Exception(string.Format("Prefab {0} not exist", key));
			}

			temp.CreatePool();
			PrefabMap[key] = temp;

			return PrefabMap[key].Spawn(Vector3.zero, Quaternion.identity);
		}


		/// <summary>
		/// Get image
		/// </summary>
		/// <returns>The image.</returns>
		/// <param name="url">URL.</param>
		public Texture2D GetTexture(string url)
		{
			// Returns null when the resource is missing; unlike the prefab getters, it does not
			// throw.
			Texture2D texture = Resources.Load<Texture2D>(url);
			if (texture != null)
			{
				return texture;
			}
			return null;
		}

		/// <summary>
		/// Get card.
		/// </summary>
		public GameObject GetCard()
		{
			string url = "Theme/Common/Cards/Common_Card";
			return getGameObject(url);
		}

		/// <summary>
		/// Get joker card.
		/// </summary>
		public GameObject GetJoker()
		{
			return getCommonGameObject("/CardAnimation/Joker");
		}

		/// <summary>
		/// Get wild card.
		/// </summary>
		public GameObject GetWild()
		{
			return getCommonGameObject("/CardAnimation/Wild");
		}

		/// <summary>
		/// Get ChooseSeven gameobject
		/// </summary>
		public GameObject GetChooseSeven()
		{
			return getCommonGameObject("/CardAnimation/SevenZero/ChooseSevenNew");
		}

		/// <summary>
		/// Get ChooseEscape gameobject
		/// </summary>
		public GameObject GetRaymanChooseEscape()
		{
			// Resolves through the current theme's folder, so it throws when the active theme has
			// no such prefab.
			return GetPrefab("CardAnimation/ChooseEscape");
		}

		/// <summary>
		/// Get joker challenge prefab.
		/// </summary>
		public GameObject GetJokerChoice()
		{
			return getCommonGameObject("/Popup/ChallengeDraw4");
		}

		/// <summary>
		/// Get play keep card choice prefab.
		/// </summary>
		public GameObject GetPlayKeepCardChoice()
		{
			return getCommonGameObject("/Popup/PlayOrKeep");
		}

		public GameObject getThemeGameObject(string _gameObjectName)
		{
			// No separator is added here, so callers must pass a name that starts with "/".
			string key = "Theme/" + CurrentTheme.ToString() + _gameObjectName;
			return getGameObject(key);
		}
		public GameObject getCommonGameObject(string _gameObjectName)
		{
			string key = "Theme/Common" + _gameObjectName;
			return getGameObject(key);
		}
		public GameObject getGameObject(string _key)
		{
			GameObject gObj = null;
			if (PrefabMap.ContainsKey(_key))
			{
				GameObject obj = PrefabMap[_key];
				// CreatePool is called again on a cache hit; the other getters call it only on the
				// first load.
				obj.CreatePool();
				gObj = PrefabMap[_key].Spawn(Vector3.zero, Quaternion.identity);
			}
			else
			{
				// Loads with Resources directly, whereas GetPrefab and GetPrefabFromCommon go
				// through PreloadSystem.
				GameObject temp = Resources.Load<GameObject>(_key);
				if (temp == null)
				{
					throw new Exception(string.Format("Prefab {0} not exist", _key));
				}
				temp.CreatePool();
				PrefabMap[_key] = temp;

				gObj = PrefabMap[_key].Spawn(Vector3.zero, Quaternion.identity);
			}
			return gObj;

		}
		/// <summary>
		/// Get the card mesh.
		/// </summary>
		/// <returns>The card mesh.</returns>
		public GameObject GetCardMesh(bool isCommonCard = true)
		{
			string key;

			if (isCommonCard == true)
			{
				key = "Theme/Common/Cards/CardsMesh";
			}
			else
			{
				key = "Theme/" + CurrentTheme.ToString() + "/Cards/" + CurrentTheme.ToString() + "_CardsMesh";
			}

			GameObject temp = null;

			if (PrefabMap.ContainsKey(key))
			{
				temp = PrefabMap[key].Spawn();
				// Mesh holders are returned inactive; the caller decides when to show them.
				temp.SetActive(false);
				return temp;
			}

			temp = Resources.Load<GameObject>(key);

			if (temp == null)
			{
				throw new Exception(string.Format("Mesh {0} not exist", key));
			}

			temp.CreatePool();
			PrefabMap[key] = temp;
			temp = PrefabMap[key].Spawn();
			temp.SetActive(false);
			return temp;
		}

		/// <summary>
		/// Gets the material in Common.
		/// </summary>
		/// <returns>The material.</returns>
		/// <param name="_url">_url.</param>
		public Material GetMaterialFromCommon(string _url)
		{
			_url = "Theme/Common/" + _url;
			return getMaterial(_url);
		}

		/// <summary>
		/// Gets the material.
		/// </summary>
		/// <returns>The material.</returns>
		/// <param name="_url">_url.</param>
		public Material GetMaterial(string _url)
		{
			_url = "Theme/" + CurrentTheme.ToString() + "/" + _url;
			return getMaterial(_url);
		}
		/// <summary>
		/// Gets the class card material.
		/// </summary>
		/// <returns>The class card material.</returns>
		public Material GetClassicCardMaterial()
		{
			string key = "Theme/Classic/Cards/Cards_Material";
			return getMaterial(key);
		}
		/// <summary>
		/// Gets the card material.
		/// </summary>
		/// <returns>The card material.</returns>
		public Material GetCardMaterial()
		{
			string themeName = CurrentTheme.ToString();
			// Winter reuses Classic's card material and dark material, but its grey-scale material
			// still comes from its own folder.
			if (CurrentTheme == Theme_Enum.Winter)
			{
				themeName = Theme_Enum.Classic.ToString();
			}

			string key = "Theme/" + themeName + "/Cards/Cards_Material";
			return getMaterial(key);
		}

		/// <summary>
		/// Gets the teaser card material.
		/// </summary>
		/// <returns>The teaser card material.</returns>
		/// <param name="teaserThemeName">Teaser theme name.</param>
		public Material GetTeaserCardMaterial(string teaserThemeName)
		{
			string key = "Theme/" + teaserThemeName + "/Cards/Cards_Material";
			return getMaterial(key);
		}

		/// <summary>
		/// Gets the card gray material.
		/// </summary>
		/// <returns>The card gray material.</returns>
		public Material GetCardGrayMaterial()
		{
			string key = "Theme/" + CurrentTheme.ToString() + "/Cards/Cards_GreyScale";
			return getMaterial(key);
		}

		/// <summary>
		/// Gets the teaser card gray material.
		/// </summary>
		/// <returns>The teaser card gray material.</returns>
		/// <param name="teaserThemeName">Teaser theme name.</param>
		public Material GetTeaserCardGrayMaterial(string teaserThemeName)
		{
			string key = "Theme/" + teaserThemeName + "/Cards/Cards_GreyScale";
			return getMaterial(key);
		}

		/// <summary>
		/// Gets the card dark material.
		/// </summary>
		/// <returns>The card dark material.</returns>
		public Material GetCardDarkMaterial()
		{
			string themeName = CurrentTheme.ToString();
			if (CurrentTheme == Theme_Enum.Winter)
			{
				themeName = Theme_Enum.Classic.ToString();
			}

			string key = "Theme/" + themeName.ToString() + "/Cards/Cards_Darker";
			return getMaterial(key);
		}

		/// <summary>
		/// Gets the teaser card dark material.
		/// </summary>
		/// <returns>The teaser card dark material.</returns>
		/// <param name="teaserThemeName">Teaser theme name.</param>
		public Material GetTeaserCardDarkMaterial(string teaserThemeName)
		{
			string key = "Theme/" + teaserThemeName + "/Cards/Cards_Darker";
			return getMaterial(key);
		}

		/// <summary>
		/// Gets the teaser card dark material.
		/// </summary>
		/// <returns>The teaser card dark material.</returns>
		/// <param name="_themeName">_theme name.</param>
		public Material GetCardDarkMaterialForTeaser(string _themeName)
		{
			string key = "Theme/" + _themeName + "/Cards/Cards_Darker";
			return getMaterial(key);
		}

		/// <summary>
		/// Getmaterial
		/// </summary>
		/// <returns>The material.</returns>
		/// <param name="_key">_key.</param>
		private Material getMaterial(string _key)
		{
			if (!MaterialMap.ContainsKey(_key))
			{
			  	// A missing material is cached as null, so later lookups return null without
			  	// retrying the load.
			  	MaterialMap[_key] = (Material)Resources.Load(_key, typeof(Material));
			}
		
			return MaterialMap[_key];
		}

		/// <summary>
		/// Getplayerlogic
		/// </summary>
		/// <returns>The player logic.</returns>
		/// <param name="_isTeaserCard">If set to <c>true</c> is teaser card.</param>
		public IPlayerLogic GetPlayerLogic(bool _isTeaserCard = false)
		{
			if (_isTeaserCard == true)
			{
				String classString = "GallaNix.GamePlay.PlayerLogicTeaser";
				// Type.GetType with a namespace-qualified name and no assembly name only finds
				// types in the calling assembly; if the lookup fails, CreateInstance throws on the
				// null type.
				System.Type type = System.Type.GetType(classString);
				return System.Activator.CreateInstance(type) as IPlayerLogic;
			}

			if (CurrentTheme == Theme_Enum.Classic)
			{
				return new PlayerLogicClassic();
			}

			// Example: theme Rabbids resolves "GallaNix.GamePlay.PlayerLogicRabbids"; class
			// names must follow this pattern exactly.
			string _class = "GallaNix.GamePlay.PlayerLogic" + CurrentTheme.ToString();
			System.Type t = System.Type.GetType(_class);
			return System.Activator.CreateInstance(t) as IPlayerLogic;

		}

		/// <summary>
		/// Get card logic
		/// </summary>
		/// <returns>The card logic.</returns>
		/// <param name="_isTeaserCard">If set to <c>true</c> is teaser card.</param>
		public ICardLogic GetCardLogic(bool _isTeaserCard)
		{
			if (_isTeaserCard == true)
			{
				return new CardLogicTeaser();
			}

			if (CurrentTheme == Theme_Enum.Classic)
			{
				return new CardLogicClassic();
			}

			string _class = "GallaNix.GamePlay.CardLogic" + CurrentTheme.ToString();
			System.Type t = System.Type.GetType(_class);
			return System.Activator.CreateInstance(t) as ICardLogic;

		}

		/// <summary>
		/// Initial themecardlogicmanager
		/// </summary>
		private void LoadThemeCardLogicManager()
		{
			if (themeCardLogicBase != null)
			{
				themeCardLogicBase = null;
			}
            
			// Example: theme Winter resolves "GallaNix.GamePlay.ThemeCardWinter"; a type that
			// does not derive from ThemeCardLogicBase leaves null and the Initialize call below
			// throws.
			string _class = "GallaNix.GamePlay.ThemeCard" + CurrentTheme.ToString();
			System.Type t = System.Type.GetType(_class);
			themeCardLogicBase = System.Activator.CreateInstance(t) as ThemeCardLogicBase;
			themeCardLogicBase.Initialize();
		}

		/// <summary>
		/// Gets the card mesh of teaser cards.
		/// </summary>
		/// <returns>The card mesh for teaser card.</returns>
		public GameObject GetCardMeshForTeaserCard(string themeName)
		{
			
			string key = "Theme/" + themeName + "/Cards/" + themeName + "_CardsMesh";
			

			GameObject temp = null;

			if (PrefabMap.ContainsKey(key))
			{
				temp = PrefabMap[key].Spawn();
				temp.SetActive(false);
				return temp;
			}

			temp = Resources.Load<GameObject>(key);

			if (temp == null)
			{
				throw new Exception(string.Format("Mesh {0} not exist", key));
			}

			temp.CreatePool();
			PrefabMap[key] = temp;
			temp = PrefabMap[key].Spawn();
			temp.SetActive(false);
			return temp;
		}

		/// <summary>
		/// Gets the card material for teaser card.
		/// </summary>
		/// <returns>The card material for teaser card.</returns>
		/// <param name="themeName">Theme name.</param>
		public Material GetCardMaterialForTeaserCard(string themeName)
		{
			string key = "Theme/" + themeName + "/Cards/Cards_Material";
			return getMaterial(key);
		}

		/// <summary>
		/// Destroy quit game.
		/// </summary>
		public void DestroyQuitGame()
		{
		}

		/// <summary>
		/// Play specific theme audio.
		/// </summary>
		/// <param name="_functional">_functional.</param>
		public void PlaySpecificThemeAudio(FUNCTIONAL _functional)
		{


		}
		#endregion

		/// <summary>
		/// Gets or sets the theme card logic base.
		/// </summary>
		/// <value>The theme card logic base.</value>
		public ThemeCardLogicBase themeCardLogicBase { get; private set; }
	}
}
