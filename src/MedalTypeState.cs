/*
 * Shows whether one title category is locked, and its progress once unlocked. ShowState reads
 * TitleReady and TitleProgress from TitleXPSystem for m_titleType, caches both, and toggles the
 * lock and unlock widgets. Nothing is shown until ShowState is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GallaNix;
using GallaNix.Localization;
using UNO.GamePlay;
using Valdemex.Util;

/// <summary>
/// Because of ExecuteInEditMode, Awake also runs in the editor, so all four widgets are hidden
/// there as well.
/// </summary>
[ExecuteInEditMode]
public class MedalTypeState : MonoBehaviour
{
    public enum EState
    {
        Locked,
        Unlocked
    }

    public GameObject m_lockState;
    public GameObject m_unlockState;

    //Widget
    public GameObject m_progressLabel;
    public GameObject m_percentLabel;

    public ETitleType m_titleType;

    /// <summary>
    /// Whole percent cached by ShowState and shown only in the unlocked state.
    /// </summary>
    private int m_progress;
    private bool m_isUnlocked;

    // Use this for initialization
    void Awake()
    {
        m_lockState.SetActive(false);
        m_unlockState.SetActive(false);
        m_progressLabel.SetActive(false);
        m_percentLabel.SetActive(false);
    }

    void Start()
    {

    }

    public void ShowState()
    {
        this.m_isUnlocked = this.IsTypeUnlock();
        this.m_progress = this.GetTypeProgress();

        if (this.m_isUnlocked)
        {
            this.SetState(EState.Unlocked);
        }
        else
        {
            this.SetState(EState.Locked);
        }
    }

    private void SetState(EState _state)
    {
        switch (_state)
        {
            case EState.Locked:
                this.SetLockedState();
                break;
            case EState.Unlocked:
                this.SetUnlockedState();
                break;
            default:
                break;
        }
    }

    private void SetLockedState()
    {
        m_lockState.SetActive(true);
        m_unlockState.SetActive(false);
        m_progressLabel.SetActive(false);
        m_percentLabel.SetActive(false);
    }

    private void SetUnlockedState()
    {
        m_lockState.SetActive(false);
        m_unlockState.SetActive(true);
        m_progressLabel.SetActive(true);
        m_percentLabel.SetActive(true);

        //Show percent value
        m_progressLabel.GetComponent<UILabel>().text = this.m_progress.ToString();
    }

    public bool IsTypeUnlock()
    {
        bool _isUnlocked = false;

        //Check any mission in this type unlocked
        _isUnlocked = SimpleSingleton<TitleXPSystem>.Instance.TitleReady(this.m_titleType);
        
        return _isUnlocked;
    }

    private int GetTypeProgress()
    {
        // Truncates the 0..1 ratio to a whole percent. For example, 0.456 becomes 45.
        return (int)(SimpleSingleton<TitleXPSystem>.Instance.TitleProgress(this.m_titleType) * 100);
    }
}
