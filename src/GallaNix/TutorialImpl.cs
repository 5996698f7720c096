/*
 * A game manager variant that starts with a fresh GameSetting; when the game starts, it
 * initialises and then builds its TutorialData through InitOnTheFly.
 */
using UnityEngine;

namespace GallaNix {
	public class TutorialImpl : GameManager {
		public TutorialData Tutorial { get; set; }
		
		public TutorialImpl() {
		}

		void OnEnable() {
		}

		// Use this for initialization
		void Start() {
			Setting = new GameSetting();
			
			OnStart();
			
		}
		
		protected override void gameFlowBegin()
		{
			base.gameFlowBegin();
		}
		
		
		protected override void OnGameStart () {
			Initialize();
			
			InitStateMachine();
			
		}

		void InitStateMachine()
		{
			Tutorial = new TutorialData();
			
			Tutorial.InitOnTheFly();
			
		}
		
		public void OnPauseGame() {
			base.OnPauseGame();
		}
		
	}
	
}
