/*
 * Shows the frame rate and other registered status lines on screen with immediate-mode GUI,
 * switched on and off by holding a touch. Update samples each frame's time and settles an average
 * once per interval. OnGUI draws every entry of m_displayContentList as a right-aligned label
 * beside a left-aligned value, asking each entry's delegate for its text and colour. OnAwake
 * registers the built-in FPS entry and registers the object with RootScript.
 */
using System.Collections.Generic;
using Valdemex.Util;
using UnityEngine;

public class HUDFrameDisplay : SimpleSingleton<HUDFrameDisplay>
{
    public const float kUpdateInterval = 1.0F;
    public const float kExtremLowFrameRate = 10.0f;
    public const float kMiniumFrameRate = 30.0f;
    public const float kNormalFrameRate = 60.0f;
    
    const float kFPSLabelDisplayWidth = 15;
    const float kFPSLabelDisplayHeight = 15;
    const int kLabelDisplayPosOffsetRate =0x5;
    float m_fpsLabelDisplayPosXOffset;
    float m_fpsLabelDisplayPosYOffset;

    /// Member Variables

    float m_accum = 0.0f; // FPS accumulated over the interval
    int m_frames = 0; // Frames drawn over the interval
    float m_fps = 0;
    float m_textWidthMax = 0;
    bool m_toggle = false;
    float m_acumTime = 0.0f;
    /// <summary>
    /// Seconds a touch must be held before the display flips on or off.
    /// </summary>
    float m_holdTime = 2.0f;

    /// Define

    public delegate string OnStatusChanged(ref Color color);

    //Member Data
    GUIStyle m_defaultGUIStyle = new GUIStyle();
    float m_timeleft = kUpdateInterval;
    Dictionary<string,OnStatusChanged> m_displayContentList = new Dictionary<string, OnStatusChanged>();

    /// Constructor

    public HUDFrameDisplay()
    {
        ClassNameTag = "HUDFrameDisplay";
        m_defaultGUIStyle.normal.textColor = Color.green;
        m_defaultGUIStyle.fontStyle = FontStyle.Bold;
        m_defaultGUIStyle.richText = true;
        m_defaultGUIStyle.fontSize = 40;
    }
    
    /// Private Functions

    private string GetCurrentFPS(ref Color color)
    {
        // Below 30 the value turns yellow and below 10 red; at 30 or more the caller's colour
        // stays, which OnGUI sets to green. At 25 fps the text is "25" in yellow.
        if (m_fps < kMiniumFrameRate)
        {
            color = Color.yellow;
            if (m_fps < kExtremLowFrameRate)
            {
                color = Color.red;
            }
        }
        return m_fps.ToString("F0");
    }

    void Reset()
    {
        if (m_frames == 0)
            return;
        m_fps = 0;
        m_timeleft = kUpdateInterval;
        m_accum = 0.0f;
        m_frames = 0;
    }

    # region Override
    
    public override void Update()
    {
        updateToggle();
        m_timeleft -= Time.deltaTime;
        // Each frame adds its own rate scaled by timeScale, so the average is frames per game
        // second. For example, 60 frames of 1/60 s at timeScale 1 add up to 3600, and 3600 / 60
        // gives 60.
        m_accum += Time.timeScale/Time.deltaTime;
        ++m_frames;

        // Approximately catches a remainder that float subtraction leaves just above zero, so an
        // interval of exactly one second still closes.
        if( Mathf.Approximately(m_timeleft, 0) ||  m_timeleft < 0)
        {
            m_fps = m_frames > 0 ? m_accum / m_frames : m_accum;
            m_timeleft = kUpdateInterval;
            m_accum = 0.0F;
            m_frames = 0;
        }
    }

    private void updateToggle()
    {
        if(Input.touchCount > 0)
        {
            // Only the first touch counts. Its time builds up while it is held, and once it passes
            // m_holdTime it toggles the display and starts counting again, so a long hold toggles
            // every two seconds.
            m_acumTime += Input.GetTouch(0).deltaTime;
            if(m_acumTime > m_holdTime)
            {
                m_toggle = !m_toggle;
                m_acumTime = 0.0f;
            }            
            if(Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                m_acumTime = 0.0f;
            }
        }
    }

    public override void OnGUI()
    {
        if(!m_toggle)return;
        // Screen.height and the constant are both integers, so the offset is a whole fifth. A 1920
        // by 1080 screen gives 384 and 216, which puts the column edge at x 1536.
        m_fpsLabelDisplayPosYOffset = Screen.height/kLabelDisplayPosOffsetRate;
        m_fpsLabelDisplayPosXOffset = Screen.width/kLabelDisplayPosOffsetRate;
        Color  fontColor = Color.green;
        Rect displayRect = new Rect(Screen.width - m_fpsLabelDisplayPosXOffset, m_fpsLabelDisplayPosYOffset,
                                    kFPSLabelDisplayWidth, kFPSLabelDisplayHeight);

        GUIStyle leftAlignStyle = new GUIStyle(m_defaultGUIStyle);
        leftAlignStyle.alignment = TextAnchor.MiddleRight;

        GUIStyle rightAlignGUIStyple = new GUIStyle(m_defaultGUIStyle);
        rightAlignGUIStyple.alignment = TextAnchor.MiddleLeft;

        ///显示所有记录的数据
        foreach(string statusText in m_displayContentList.Keys)
        {
            fontColor = Color.green;
            string currContent = m_displayContentList[statusText](ref fontColor);
            // Rows advance by the label's height at the widest label's width, so a label that
            // wraps pushes later rows down.
            float currTextHeight = m_defaultGUIStyle.CalcHeight(new GUIContent(statusText),m_textWidthMax);
            Rect leftCellRect = new Rect(displayRect);
            leftCellRect.x -= m_textWidthMax;
            leftCellRect.width = m_textWidthMax;
            leftAlignStyle.normal.textColor = fontColor;
            GUI.Label(leftCellRect,statusText,leftAlignStyle);
            Rect rightCellRect = new Rect(displayRect);
            rightCellRect.x  += m_textWidthMax/5;
            rightAlignGUIStyple.normal.textColor = fontColor;
            GUI.Label(rightCellRect,currContent, rightAlignGUIStyple);
            displayRect.y += currTextHeight;
        }
    }

    #endregion   
    
    public void AddDisplayInfo(string status, OnStatusChanged delegatation)
    {
        if (!status.EndsWith(":"))
        {
            status += ":";
        }
        // The colon is added before the duplicate check, so "FPS" and "FPS:" are the same entry
        // and the second call is ignored.
        if (m_displayContentList.ContainsKey(status))
        {
            return;
        }
        m_displayContentList.Add(status, delegatation);
        float currTextWidth = m_defaultGUIStyle.CalcSize(new GUIContent(status)).x;
        // The widest label sets the left column width for every row.
        m_textWidthMax = Mathf.Max(m_textWidthMax,currTextWidth);
    }
    
    protected override void OnAwake() 
	{
        Reset();
        AddDisplayInfo("FPS", GetCurrentFPS);
        Singleton<RootScript>.Instance.Register(ClassNameTag,this);
    }
    
}
