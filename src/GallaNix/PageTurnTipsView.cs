/*
 * Draws a centered row of page-indicator dots. For each page it creates one unselected and one
 * selected prefab copy at the same spot, then shows only the selected copy for the current page.
 * Setting PageCount destroys and rebuilds the dots and selects page 0. PageNumber switches which
 * pair is shown. The component also runs in edit mode.
 */
namespace GallaNix
{
	using UnityEngine;

	[ExecuteInEditMode]
	public class PageTurnTipsView : MonoBehaviour {

		public int m_PageCount;
		public GameObject m_UnselectedPrefab;
		public GameObject m_SelectedPrefab;

		private GameObject[] m_unselectedObjects;
		private GameObject[] m_selectedObjects;

		public int PageCount
		{
			get
			{
				return m_PageCount;
			}

			set
			{
				m_PageCount = value;
				initPageTurn();
			}
		}

		public int PageNumber
		{
			set
			{
				setPageNumber(value);
			}
		}

		// Use this for initialization
		void Start () {
			initPageTurn();
		}

		private void initPageTurn()
		{
			clear();

			// After clearing, nothing is built if the count is zero or less, if a prefab is
			// missing, or if the unselected prefab has no UISprite; PageNumber then has no effect.
			if ((0 < m_PageCount) && (null != m_UnselectedPrefab) && (null != m_SelectedPrefab))
			{
				UISprite sprite = m_UnselectedPrefab.GetComponent<UISprite>();
				if(null != sprite)
				{
					float spriteWidth = sprite.localSize.x;
					float spriteDistance = spriteWidth * 1.6f;
					// For example, a sprite 20 wide gives spacing 32. With 3 pages the start is
					// -(2*32)/2 = -32, so the dots sit at -32, 0 and 32.
					float startPos = 0 - (m_PageCount - 1) * spriteDistance/2;
					m_unselectedObjects = new GameObject[m_PageCount];
					m_selectedObjects = new GameObject[m_PageCount];

					for (int index = 0; index < m_PageCount; ++index)
					{
						GameObject unselectObj = Object.Instantiate(m_UnselectedPrefab);
						unselectObj.transform.parent = transform;
						unselectObj.transform.localPosition = new Vector3(startPos + spriteDistance * index, 0, 0);
						unselectObj.transform.localScale = new Vector3(1, 1, 1);
						m_unselectedObjects[index] = unselectObj;

						GameObject selectObj = Object.Instantiate(m_SelectedPrefab);
						selectObj.transform.parent = transform;
						selectObj.transform.localPosition = new Vector3(startPos + spriteDistance * index, 0, 0);
						selectObj.transform.localScale = new Vector3(1, 1, 1);
						m_selectedObjects[index] = selectObj;
					}

					setPageNumber(0);
				}
			}
		}

		private void clear()
		{
			if (null != m_unselectedObjects)
			{
				foreach (GameObject go in m_unselectedObjects)
				{
					Object.Destroy(go);
				}
				m_unselectedObjects = null;
			}

			if (null != m_selectedObjects)
			{
				foreach (GameObject go in m_selectedObjects)
				{
					Object.Destroy(go);
				}
				m_selectedObjects = null;
			}
		}

		private void resetPage()
		{
			if((null != m_unselectedObjects) &&
				(null != m_selectedObjects))
			{
				foreach (GameObject unselectObj in m_unselectedObjects)
				{
					unselectObj.SetActive(true);
				}
				foreach (GameObject selectObj in m_selectedObjects)
				{
					selectObj.SetActive(false);
				}
			}
		}

		private void setPageNumber(int _pageNumber)
		{
			// Page numbers outside 0 to PageCount-1 are ignored, so the current selection stays as
			// it was.
			if ((0 <= _pageNumber) && (_pageNumber < PageCount))
			{
				if((null != m_unselectedObjects) &&
					(null != m_selectedObjects))
				{
					// Every pair goes back to unselected first, so exactly one page shows as
					// selected.
					resetPage();

					m_unselectedObjects[_pageNumber].SetActive(false);
					m_selectedObjects[_pageNumber].SetActive(true);
				}
			}
		}
	}
}
