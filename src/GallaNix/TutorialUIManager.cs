/*
 * Shows and hides numbered guide steps 1 to 8; each is a public Step_N field looked up by name
 * through reflection and driven through its TutorialStep component. ShowTutorialWithDelay records
 * the step number and shows that step now or after a delay. GetOutOfStep marks that number as
 * dismissed and deactivates the current step and all lower ones. The dismissed number keeps steps
 * at or below it from showing again, and the shared mask is turned off whenever no step needs it.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace GallaNix
{
    public class TutorialUIManager : MonoBehaviour
    {
        /// <summary>
        /// These fields must stay public and be named exactly Step_1 to Step_8, because
        /// Type.GetField without binding flags finds only public fields by exact name.
        /// </summary>
        public GameObject Step_1;
        public GameObject Step_2;
        public GameObject Step_3;
        public GameObject Step_4;
        public GameObject Step_5;
        public GameObject Step_6;
        public GameObject Step_7;
        public GameObject Step_8;

        public GameObject tutorialMask;

        private GameObject m_tutorialPauseMenuIns;

        /// <summary>
        /// The step numbers match the Step_N fields; the code below compares against the raw
        /// numbers 4, 5 and 8 rather than these constants.
        /// </summary>
        public const int Tutorial_Play_Card = 1;
        public const int Tutorial_Play_Draw2 = 2;
        public const int Tutorial_Play_Wild = 3;
        public const int Tutorial_Choose_Color = 4;
        public const int Tutorial_Challenge_Joker = 5;
        public const int Tutorial_Challenge_Joker_Back = 6;
        public const int Tutorial_Call_UNO = 7;
        public const int Tutorial_Challenge_UNO = 8;
        
        public const string Description_Step_1 = "UI_TUTORIAL_GUIDED_STEP_01";
		public const string Description_Step_2 = "UI_TUTORIAL_GUIDED_STEP_02";
		public const string Description_Step_3 = "UI_TUTORIAL_GUIDED_STEP_03";
		public const string Description_Step_4 = "UI_TUTORIAL_GUIDED_STEP_04";
		public const string Description_Step_5 = "UI_TUTORIAL_GUIDED_STEP_05";
		public const string Description_Step_6 = "UI_TUTORIAL_GUIDED_STEP_06";
		public const string Description_Step_7 = "UI_TUTORIAL_GUIDED_STEP_07";
		public const string Description_Step_8 = "UI_TUTORIAL_GUIDED_STEP_08";

        /// <summary>
        /// Set in Start, so Instance is null until this component's Start has run.
        /// </summary>
        private static TutorialUIManager _instance;

        public static TutorialUIManager Instance
        {
            get
            {
                return TutorialUIManager._instance;
            }
        }

        private TutorialStep currentStep;

        private int currentStepCount;
        /// <summary>
        /// Step number last dismissed by GetOutOfStep; it starts at 0, so every step can show until
        /// one is left.
        /// </summary>
        private int currentClickedStepCount;
        private float delayTime;

        private string LogTag = "TutorialUIManager";



        // Use this for initialization
        void Start()
        {
            _instance = this;
        }

        public void ShowTutorialWithDelay(int _step, bool _freeze, float _delay)
        {
            currentStepCount = _step;
            delayTime = _delay;
            
            // A zero delay shows the step synchronously. Otherwise the coroutine waits delayTime
            // and reads currentStepCount only after the wait, so a second call during the wait
            // changes which step gets shown.
            if(_delay == 0f)
            {
                doShowTutorialStep(_freeze);
            }
            else
            {
                StartCoroutine(showTutorialStep(_freeze));
            }
            
        }

        public void GetOutOfChallengeUNOStep(float _delayTime = 0f)
        {
            // Acts only while step 8, Tutorial_Challenge_UNO, is current.
            if(this.currentStepCount != 8)
                return;

            GetOutOfStep(_delayTime);
        }

        /// <summary>
        /// Must be started with StartCoroutine; it waits a fixed 0.4 seconds and then applies the
        /// given delay on top of that.
        /// </summary>
        public IEnumerator DelayGetOutOfStep(float _delayTime = 0f)
        {
            yield return new WaitForSeconds(0.4f);

            GetOutOfStep(_delayTime);
        }

        public void GetOutOfStep(float _delayTime = 0f)
        {
            TutorialStep l_cacheStep = currentStep;

            // record click count and remove all tutorial:
            this.currentClickedStepCount = this.currentStepCount;

            // The current step is removed after _delayTime, while the steps below it are removed
            // with no delay; for example, leaving step 3 with 1 second removes steps 1 and 2 at
            // once and step 3 a second later.
            StartCoroutine(delayRemoveTutorialStep(l_cacheStep, _delayTime));

            System.Type type = this.GetType();

            // A dismissed number of 0 or 1 leaves this loop empty; a number above 9 reaches a
            // missing field, so GetField returns null and GetValue throws.
            for (int i = 1; i < this.currentClickedStepCount; i ++)
            {
                FieldInfo field = type.GetField("Step_" + i.ToString());
                GameObject step = (GameObject)field.GetValue(this);
                StartCoroutine(this.delayRemoveTutorialStep(step.GetComponent<TutorialStep>(), 0f));
            }

            tutorialMask.SetActive(false);
        }

        
        IEnumerator delayRemoveTutorialStep(TutorialStep _step, float _delay)
        {
            // WaitForSeconds counts scaled time, so while a frozen step holds Time.timeScale at 0,
            // a positive delay does not elapse.
            yield return new WaitForSeconds(_delay);
            if (_step != null)
            {
                _step.DeActive();
                _step = null;
            }
        }

        IEnumerator showTutorialStep(bool _freeze)
        {
            yield return new WaitForSeconds(delayTime);

            // Display Tutroial Step
            this.doShowTutorialStep(_freeze);
        }

        void doShowTutorialStep(bool _freeze)
        {
            System.Type type = this.GetType();

            // currentStepCount must be 1 to 8; otherwise GetField returns null and the next line
            // throws.
            FieldInfo field = type.GetField("Step_" + currentStepCount.ToString());
            GameObject step = (GameObject)field.GetValue(this);

            // A step at or below the last dismissed number is not shown again and only the mask is
            // hidden; for example, with 3 dismissed, a request for step 2 turns the mask off and
            // shows nothing.
            if (this.currentClickedStepCount < this.currentStepCount)
            {
                this.currentStep = step.GetComponent<TutorialStep>();
                this.currentStep.Active(string.Empty, _freeze);

                // Steps 4 and 5 show without the mask, and every other shown step turns it on.
                if (currentStepCount != 5 && currentStepCount != 4)
                {
                    tutorialMask.SetActive(true);
                }
                else
                {
                    tutorialMask.SetActive(false);
                }
            }
            else
            {
                tutorialMask.SetActive(false);
            }
        }



    }

}
