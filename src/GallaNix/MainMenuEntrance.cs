using Valdemex.Util;
using UIFramework;
using UnityEngine;

namespace GallaNix
{
	public class MainMenuEntrance : MonoBehaviour
	{
		void Awake()
		{

			// Frees assets left from the previous scene before the menu opens.
			Resources.UnloadUnusedAssets ();
	
			if(null != UIManager.Instance)
			{
				// The main menu page opens only if it has no context yet; otherwise the embedded
				// 3D view is reopened.
				if(null == UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenuView))
				{
					MenuManager.startupMenuNode = "mainmenu";
					UIManager.Instance.OpenPage(eUIViewName.MainMenuView);
				}
				else
				{
					MainMenu3DEmbeddedContext ctx = UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
					ctx.Open ();
				}

			}

			// The kick notice, or for a non-host arriving while a match runs the join prompt.
			DropGamePopupManager.Instance.Open();

			//check the user's review status
			MenuPlayLinkWrapper.Instance.TryShowReviewPopup();

		}

		// Use this for initialization
		void Start () 
		{
		}
	}
}
