/*
 * Fills one score row from a Player: its avatar, actual name and total score as text. The Player
 * and its Def must be non-null, because SetData reads them directly.
 */
using UnityEngine;
using GallaNix;
using GallaNix.Localization;

namespace GallaNix
{
    public class PlayerScoreItem : MonoBehaviour
    {
        public GameObject LabelName;
        public GameObject LabelScore;
        public GameObject LabelScoreTarget;
        public GameObject ProgressBar;
        public GameObject Avatar;

        private Player player;

        // Use this for initialization
        void Start()
        {

        }

        public void SetData(Player _player)
        {
            player = _player;
            Avatar.GetComponent<AvatarItem>().SetData(player.Def);
            LabelName.GetComponent<UILabel>().text = player.Def.PlayerActualName;
            LabelScore.GetComponent<UILabel>().text = player.Def.TotalScore.ToString();
        }
    }
}
