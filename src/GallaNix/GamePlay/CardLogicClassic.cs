namespace GallaNix.GamePlay
{
    using UnityEngine;

    /// <summary>
    /// Card logic of the classic deck, also the base of the themed decks. A card's face is a mesh
    /// taken from a mesh set: a prefab whose children are named after the faces ("red_7",
    /// "blue_skip", "NOColor_wild", "yellow_wild" for a wild shown in yellow) and hold the face
    /// mesh in a MeshFilter. Classic faces come from the common set; a theme card's face comes
    /// from the current theme's set, named by the theme card logic ("Card_Rabbids_LandMine").
    /// </summary>
    public class CardLogicClassic : ICardLogic
    {
        /// <summary>
        /// Effect played over a card whose colour is changed.
        /// </summary>
        protected const string kColorChangeEffectUrl = "Theme/Common/CarCoveringEffect/ColorChangeEffect/ColorChangeEffect";

        protected Card m_card = null;

        #region ICardLogic 实现
        public void RegisterCardLogic(Card _card)
        {
            m_card = _card;
        }

        public virtual void SetCardMeshAndMatiral()
        {
            if (m_card.Def.Functional == FUNCTIONAL.theme_card)
            {
                setCardMesh(ThemeManager.Instance.GetCardMesh(false), ThemeManager.Instance.themeCardLogicBase.GetCardPrefabName(m_card.Def));
            }
            else
            {
                setCardMesh(ThemeManager.Instance.GetCardMesh(true), m_card.Def.describe());
            }
            getCardMeshRenderer().material = ThemeManager.Instance.GetCardMaterial();
        }

        /// <summary>
        /// Only a wild or a wild draw four changes its face with a colour: it takes the face of
        /// that colour ("red_joker"), or its own face again for NOColor. Any other card keeps its
        /// face and false is returned.
        /// </summary>
        public virtual bool SwapCardSurface(COLORS _color, ref GameObject _sfx)
        {
            FUNCTIONAL functional = m_card.Def.Functional;
            if (functional != FUNCTIONAL.wild && functional != FUNCTIONAL.joker)
            {
                return false;
            }

            setCardMesh(ThemeManager.Instance.GetCardMesh(true), _color.ToString() + "_" + functional.ToString());
            _sfx = ThemeManager.Instance.GetPrefabByFullUrl(kColorChangeEffectUrl);
            return true;
        }

        public void UpdateCardMaterial(bool _isOutTurn, float _transTime = 1.5f)
        {
            m_card.UpdateCardMaterial(_isOutTurn, _transTime);
        }

        public void Destroy()
        {
            m_card = null;
        }
        #endregion

        /// <summary>
        /// The renderer of the card's face: "CardMesh" under the card's first child.
        /// </summary>
        protected SkinnedMeshRenderer getCardMeshRenderer()
        {
            return m_card.transform.GetChild(0).Find("CardMesh").GetComponent<SkinnedMeshRenderer>();
        }

        /// <summary>
        /// Puts the mesh of the face _faceName from the spawned mesh set on the card, then returns
        /// the mesh set to its pool.
        /// </summary>
        protected void setCardMesh(GameObject _meshHolder, string _faceName)
        {
            Transform face = _meshHolder.transform.Find(_faceName);
            getCardMeshRenderer().sharedMesh = face.GetComponent<MeshFilter>().sharedMesh;
            _meshHolder.Recycle();
        }
    }
}
