using UnityEngine;

namespace GallaNix.GamePlay
{
	/// <summary>
	/// A card logic is bound to its card through RegisterCardLogic. SwapCardSurface reports success
	/// as a bool and hands the effect object out through the ref parameter.
	/// </summary>
	public interface ICardLogic
	{
		void RegisterCardLogic( Card _card );

		//更换当前卡片2D贴片和网格
		void SetCardMeshAndMatiral();

		/// <summary>
		/// Swap the surface of the current card.
		/// Ex->from red 7 to blue 9
		/// </summary>
		/// <returns>3d card SFX gameobject</returns>
		bool SwapCardSurface( COLORS _color, ref GameObject _sfx );

		/// <summary>
		/// update card material depends on if player can play it out
		/// </summary>
		void UpdateCardMaterial( bool _isOutTurn, float _transTime = 1.5f );

		void Destroy();

	}
}
