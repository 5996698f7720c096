/*
 * Shows one of two arrow prefabs for the play direction, clockwise or reverse, and cross-fades
 * between them when the direction changes. Awake loads both prefabs from the common theme, places
 * and parents them at this object's pose, and hides them. From an inactive state, UpdateArrow
 * activates the object and shows the right arrow at half alpha at once. When already active and
 * the direction changes, it fades the outgoing arrow out over 0.8 s, then ArrowSwith fades the
 * incoming one in. Hide turns off both arrows and the object.
 */
using UnityEngine;
using DG.Tweening;

namespace GallaNix
{
    public class TurnDirectionArrow : MonoBehaviour
    {
        private GameObject m_arrow;
        private GameObject m_reverseArrow;
        /// <summary>
        /// Starts clockwise. UpdateArrow compares against this flag and animates only on a change.
        /// </summary>
        private bool m_isClockwiseDirection = true;

        private void Awake()
        {
            this.initArrows();
        }

        private void initArrows()
        {
            // ArrowSwith shows m_arrow for clockwise and m_reverseArrow otherwise, so Arrows_01
            // serves clockwise play and Arrows_02 reverse play.
            this.m_arrow = ThemeManager.Instance.GetPrefabFromCommon("Arrow/Arrows_01");
            this.m_arrow.transform.position = transform.position;
            this.m_arrow.transform.rotation = transform.rotation;
            this.m_arrow.transform.SetParent(transform);
            this.m_arrow.SetActive(false);

            this.m_reverseArrow = ThemeManager.Instance.GetPrefabFromCommon("Arrow/Arrows_02");
            this.m_reverseArrow.transform.position = transform.position;
            this.m_reverseArrow.transform.rotation = transform.rotation;
            this.m_reverseArrow.transform.SetParent(transform);
            this.m_reverseArrow.SetActive(false);
        }

        /// <summary>
        /// Called after the flag has already flipped, so it fades the arrow of the old direction: a
        /// flag that is now clockwise fades the reverse arrow.
        /// </summary>
        private void updateArrow()
        {
            if (this.m_isClockwiseDirection)
            {
                if (null != this.m_reverseArrow)
                {
                    // Fades the tint alpha to 0 over 0.8 s, and ArrowSwith then swaps in the other
                    // arrow.
                    this.m_reverseArrow.GetComponentInChildren<Renderer>().material.DOFade(0, "_TintColor", 0.8f).OnComplete(()=>
                    {
                        this.ArrowSwith();
                    });
                }
            }
            else
            {
                if (null != this.m_arrow)
                {
                    this.m_arrow.GetComponentInChildren<Renderer>().material.DOFade(0, "_TintColor", 0.8f).OnComplete(()=>
                    {
                        this.ArrowSwith();
                    });
                }
            }
        }

        /// <summary>
        /// Returns true only when an active arrow changes direction. A first show from the inactive
        /// state and a repeated direction both return false.
        /// </summary>
        public bool UpdateArrow(bool _isClockwiseDirection)
        {
            bool ret = false;

            if (this.gameObject.activeSelf)
            {
                if (this.m_isClockwiseDirection != _isClockwiseDirection)
                {
                    this.m_isClockwiseDirection = _isClockwiseDirection;
                    this.updateArrow();
                    ret = true;
                }
            }
            else
            {
                this.m_isClockwiseDirection = _isClockwiseDirection;
                this.gameObject.SetActive(true);
                // After Awake or Hide both arrows are inactive, so ArrowSwith takes its branch
                // without a fade and sets alpha 0.5 directly.
                this.ArrowSwith();
            }

            return ret;
        }

        public void Hide()
        {
            if (null != this.m_arrow && this.m_arrow.activeSelf)
            {
                this.m_arrow.SetActive(false);
            }

            if (null != this.m_reverseArrow && this.m_reverseArrow.activeSelf)
            {
                this.m_reverseArrow.SetActive(false);
            }

            if (this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// If the outgoing arrow is still active, its tint RGB is copied to the incoming arrow with
        /// alpha 0. The outgoing arrow is hidden, and the incoming one fades to 0.5 over 1 s after
        /// a 0.5 s delay. Otherwise the incoming arrow's own tint is set straight to alpha 0.5.
        /// </summary>
        public void ArrowSwith()
        {
            if (!m_isClockwiseDirection)
            {
                
                if (null != m_reverseArrow)
                {
                    m_reverseArrow.SetActive(true);
                    if (null != m_arrow && m_arrow.activeSelf)
                    {
                        Color arrowColor = m_arrow.GetComponentInChildren<Renderer>().material.GetColor("_TintColor");
                        m_arrow.SetActive(false);
                        m_reverseArrow.GetComponentInChildren<Renderer>().material.SetColor("_TintColor", new Color(arrowColor.r, arrowColor.g, arrowColor.b, 0));
                        m_reverseArrow.GetComponentInChildren<Renderer>().material.DOFade(0.5f, "_TintColor", 1f).SetDelay(0.5f);
                    }
                    else
                    {
                        Material reverseMaterial = m_reverseArrow.GetComponentInChildren<Renderer>().material;
                        Color reverseColor = reverseMaterial.GetColor("_TintColor");
                        reverseMaterial.SetColor("_TintColor", new Color(reverseColor.r, reverseColor.g, reverseColor.b, 0.5f));
                    }
                }
            }
            else
            {
                if (null != m_arrow)
                {
                    m_arrow.SetActive(true);
                    if (null != m_reverseArrow && m_reverseArrow.activeSelf)
                    {
                        Color arrowColor = m_reverseArrow.GetComponentInChildren<Renderer>().material.GetColor("_TintColor");
                        m_reverseArrow.SetActive(false);
                        m_arrow.GetComponentInChildren<Renderer>().material.SetColor("_TintColor", new Color(arrowColor.r, arrowColor.g, arrowColor.b, 0));
                        m_arrow.GetComponentInChildren<Renderer>().material.DOFade(0.5f, "_TintColor", 1f).SetDelay(0.5f);
                    }
                    else
                    {
                        Material arrowMaterial = m_arrow.GetComponentInChildren<Renderer>().material;
                        Color shownColor = arrowMaterial.GetColor("_TintColor");
                        arrowMaterial.SetColor("_TintColor", new Color(shownColor.r, shownColor.g, shownColor.b, 0.5f));
                    }
                }
            }
        }
    }
}
