/*
 * Collects the classic-rule tutorial pages for a popup. Page metadata assets are loaded from one
 * Resources folder, pages are appended either by page type or from a meta asset's data, and
 * SortPage then orders them by each page's index. The indexer reads and writes by zero-based list
 * position, while currentPage is reset to 1 on each enable.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace GallaNix
{
	public class ClassicRulePopupModel : MonoBehaviour {
		
		public List<TutorialPage> tutorialPages = null;
		public List<TutorialPageMeta> tutorialPageMetas = null;
		public int pageNumber;
		public int currentPage;
		
		public TutorialPage this[int i]
		{
			get{return tutorialPages[i];}
			set{tutorialPages[i] = value;}
		}
		
		void OnEnable() {
			currentPage = 1;
		}
		
		void OnDestroy() {
			tutorialPages.Clear();
			tutorialPageMetas.Clear();
		}
		
		public void LoadMeta()
		{
			string metaFileName = "Meta/MainMenu/HelpOption_Tutorial";
			
			TutorialPageMeta[] loadedTutorialPageMeta = Resources.LoadAll<TutorialPageMeta> (metaFileName);
			tutorialPageMetas = new List<TutorialPageMeta> (loadedTutorialPageMeta);
		}
		
		public T CreatePage<T>() where T : TutorialPage, new()
		{
			return new T();
		}
		
		public void AddPage(TutorialPageType pageType)
		{
			TutorialPage newPage = null;
			
			// Only the three classic-rule page types create a page; any other type adds nothing.
			if(pageType == TutorialPageType.PAGE1_CLASSICRULE) {
				newPage = CreatePage<TutorialClassicRulePage1>();
			}
			else if(pageType == TutorialPageType.PAGE2_CLASSICRULE) {
				newPage = CreatePage<TutorialClassicRulePage2>();
			}
			else if(pageType == TutorialPageType.PAGE3_CLASSICRULE) {
				newPage = CreatePage<TutorialClassicRulePage3>();
			}
			
			if(newPage != null) {
				tutorialPages.Add(newPage);
			}
		}
		
		public void AddPage(TutorialClassicRulePage1Meta meta)
		{
			TutorialClassicRulePage1 newPage = CreatePage<TutorialClassicRulePage1>();
			// The page stored is the meta asset's data cast to the page-1 type; the cast throws if
			// the data holds another page type.
			newPage = (TutorialClassicRulePage1)meta.data;
			
			tutorialPages.Add(newPage);
		}
		
		public void AddPage(TutorialClassicRulePage2Meta meta)
		{
			TutorialClassicRulePage2 newPage = CreatePage<TutorialClassicRulePage2>();
			newPage = (TutorialClassicRulePage2)meta.data;
			
			tutorialPages.Add(newPage);
		}
		
		public void AddPage(TutorialClassicRulePage3Meta meta)
		{
			TutorialClassicRulePage3 newPage = CreatePage<TutorialClassicRulePage3>();
			newPage = (TutorialClassicRulePage3)meta.data;
			
			tutorialPages.Add(newPage);
		}
		
		public void SortPage() 
		{
			// OrderBy is a stable sort, so pages with equal index keep their insertion order; it
			// builds a new list, so any reference held to the old list stays unsorted.
			this.tutorialPages = this.tutorialPages.OrderBy(p => p.index).ToList();
		}
	}
}
