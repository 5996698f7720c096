/*
 * Holds a tutorial popup's pages in a list. Callers fill it through the AddPage overloads, order
 * it with SortPage and read it through the indexer. LoadMeta only fills tutorialPageMetas from a
 * Resources folder and adds no pages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GallaNix
{
	public class SpecialRulePopupModel : MonoBehaviour {

		public List<TutorialPage> tutorialPages;
		public List<TutorialPageMeta> tutorialPageMetas;

		public int pageNumber;
		public int currentPage;


		public TutorialPage this[int i] 
		{
			get { return tutorialPages[i]; }
			set { tutorialPages[i] = value; }
		}


		void OnEnable()
		{
			// Each enable starts again at page 1; pageNumber is left as it is.
			currentPage = 1;
		}

		void OnDestroy()
		{
			tutorialPages.Clear ();
			tutorialPageMetas.Clear ();
		}

		public void LoadMeta()
		{
			var meta = Resources.LoadAll<TutorialPageMeta> ("Meta/MainMenu/HelpOption_Tutorial");

			tutorialPageMetas = new List<TutorialPageMeta> (meta);
		}


		public T CreatePage<T>() where T: TutorialPage, new()
		{
			return Activator.CreateInstance<T>();
		}

		/// <summary>
		/// Only PAGE1_SPECIAL produces a page; any other type leaves the list unchanged.
		/// </summary>
		public void AddPage(TutorialPageType pageType)
		{
			TutorialPage page = null;
			if(pageType == TutorialPageType.PAGE1_SPECIAL)
				page = CreatePage<TutorialSpecialRulePage1>();
			if (page != null) {
				tutorialPages.Add (page);
			}
		}

		public void AddPage(TutorialSpecialRulePage1Meta meta)
		{
			TutorialSpecialRulePage1 page = CreatePage<TutorialSpecialRulePage1>();
			// The list receives meta.data, not the instance created just above.
			page = meta.data;
			tutorialPages.Add (page);
		}

		public void AddPage(TutorialSpecialRulePage2Meta meta)
		{
			TutorialSpecialRulePage2 page = CreatePage<TutorialSpecialRulePage2>();
			page = meta.data;
			tutorialPages.Add (page);
		}

		public void AddPage(TutorialSpecialRulePage3Meta meta)
		{
			TutorialSpecialRulePage3 page = CreatePage<TutorialSpecialRulePage3>();
			page = meta.data;
			tutorialPages.Add (page);
		}

		// Sort pages by index property
		public void SortPage()
		{
			// OrderBy is stable, so pages with equal index keep their insertion order; the field
			// is replaced by a new list.
			tutorialPages = tutorialPages.OrderBy (p => p.index).ToList ();
		}

	}

}
