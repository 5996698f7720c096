using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace GallaNix
{
	/// <summary>
	/// Holds the help pages and the metas they are built from; pages are shown in order of their
	/// index after SortPage.
	/// </summary>
	public class HouseRulePopupModel : MonoBehaviour
	{
		public List<TutorialPage> tutorialPages;
		public List<TutorialPageMeta> tutorialPageMetas;

		public int pageNumber;
		public int currentPage;

		public TutorialPage this[int i]
		{
			get {
				return this.tutorialPages[i];
			}
			set {
				this.tutorialPages[i] = value;
			}
		}

		void OnEnable()
		{
			// Page numbering starts at 1, reset each time the object is enabled.
			currentPage = 1;
		}

		void OnDestroy()
		{
			tutorialPages.Clear();
			tutorialPageMetas.Clear();
		}

		public void LoadMeta()
		{
			//loading tutorial page meta from resources
			var metas = Resources.LoadAll<TutorialPageMeta> ("Meta/MainMenu/HelpOption_Tutorial");
			// Replaces any earlier list, so calling it twice does not duplicate metas.
			tutorialPageMetas = new List<TutorialPageMeta> (metas);
		}

		public T CreatePage<T>() where T : TutorialPage,new()
		{
			//create concrete page
			return new T ();
		}

		public void AddPage (TutorialPageType pageType)
		{
			TutorialPage page = null;
			// Types other than welcome and rule add nothing.
			if ( pageType == TutorialPageType.PAGE_WELCOME )
			{
				page = this.CreatePage<TutorialWelcomPage> ();
			}
			else if (pageType == TutorialPageType.PAGE_RULE) 
			{
				page = this.CreatePage<TutorialRulePage> ();
			}

			if ( page != null )
			{
			//Add page to the page array
				tutorialPages.Add (page);
			}
		}

		/// <summary>
		/// Every meta whose house rule matches adds a page, so duplicates in resources give
		/// duplicate pages and no match adds none.
		/// </summary>
		public void AddPage (GameSetting.eHouseRules houseRule)
		{
			//create house rule page
			TutorialHouseRulePage page = this.CreatePage<TutorialHouseRulePage>();

			//loop through all page meta
			tutorialPageMetas.ForEach(c => {
				//if a house rule page meta
				if ( c is TutorialHouseRulePageMeta )
				{
					//cast
					var m = c as TutorialHouseRulePageMeta;

					//if found a house rule page meta with a house rule type that is the same
					if ( m.data.houseRule == houseRule )
					{
						//set page
						page = m.data;

						//add the page
						tutorialPages.Add(page);
					}
				}
			});
		}

		public void AddPage (TutorialHouseRulePageMeta meta)
		{
			//create house rule page
			TutorialHouseRulePage page = this.CreatePage<TutorialHouseRulePage>();
			// The created page is replaced by the meta's own data object, so the list holds that
			// shared instance.
			page = meta.data;

			tutorialPages.Add (page);
		}

		public void AddPage (TutorialRulePageMeta meta)
		{
			//create rule page
			TutorialRulePage page = this.CreatePage<TutorialRulePage>();
			page = meta.data;

			tutorialPages.Add (page);
		}

		public void SortPage ()
		{
			// OrderBy is stable, so pages with equal index keep the order they were added in.
			tutorialPages = tutorialPages.OrderBy(p => p.index).ToList();
		}
	}
}
