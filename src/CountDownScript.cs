/*
 * Shows a countdown caption and number on two NGUI labels. SetCountDownValue stores the caption,
 * value and two styles, then starts a coroutine that waits m_delay seconds and calls Play. Play
 * looks up the effect, effect colour and text colour for each style in static tables that Start
 * builds, so Start must run before Play. The number is shown with an "s" suffix and may replay a
 * hop tween. A value of zero or below clears the number label. A call with the value already held
 * returns at once, so a change to the caption or styles alone is not applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CountDownScript : MonoBehaviour
{
    #region Enums

    /// <summary>
    /// Start maps each style to an effect, an effect colour and a text colour: Yellow_Black gives
    /// an Outline effect in black with yellow text, and White_None gives no effect with white text.
    /// </summary>
    public enum ETextNumberStyle
    {
        White_None = 0,
        Black_White,
        White_Black,
        Yellow_Black,
        Red_Black
    }

    #endregion // !Enums

    #region Member vars.

    /// <summary>
    /// Caption label object; m_number must carry UILabel, TweenScale and UIPlayTween components for
    /// Play.
    /// </summary>
    public  GameObject                              m_text                  = null;
    public  GameObject                              m_number                = null;
    /// <summary>
    /// Seconds PlayServerCountDown waits before showing; PlayClientCountDown also compares its
    /// accumulator against it.
    /// </summary>
    public float                                    m_delay                 = 0.1f;
    /// <summary>
    /// Inclusive hop range: with 1 and 5, the numbers 1 to 5 hop and 6 does not.
    /// </summary>
    public int 										m_hopFrom				= 1;
    public int 										m_hopTo					= 5;
    public bool										m_enableHop             = true;

    private string                                  m_countDownText         = string.Empty;
    private float                                   m_timeSpan              = 0.0f;
    /// <summary>
    /// Starts at 0, so a first call with value 0 hits the early return and shows nothing.
    /// </summary>
    private int                                     m_countDownValue        = 0;
    private ETextNumberStyle                        m_textStyle             = ETextNumberStyle.White_None;
    private ETextNumberStyle                        m_numberStyle           = ETextNumberStyle.White_None;

    /// <summary>
    /// Static tables shared by all instances; each instance's Start rebuilds them with the same
    /// entries.
    /// </summary>
    private static Dictionary<ETextNumberStyle, UILabel.Effect>         m_effects               = null;
    private static Dictionary<ETextNumberStyle, Color>                  m_backgroundColors      = null;
    private static Dictionary<ETextNumberStyle, Color>                  m_foregroundColors      = null;
    private static string                                               m_textGameStart         = null;
    private static string                                               m_textGameWillStart     = null;

    #endregion // !Member vars.

    #region Methode(s)

	// Use this for initialization
    private void Start()
    {
        m_textGameStart     = "Game starting in";
        m_textGameWillStart = "Game will start";

        m_effects               = new Dictionary<ETextNumberStyle, UILabel.Effect>();
        m_backgroundColors      = new Dictionary<ETextNumberStyle, Color>();
        m_foregroundColors      = new Dictionary<ETextNumberStyle, Color>();

        m_effects[ETextNumberStyle.White_None]              = UILabel.Effect.None;
        m_backgroundColors[ETextNumberStyle.White_None]     = Color.black;
        m_foregroundColors[ETextNumberStyle.White_None]     = Color.white;

        m_effects[ETextNumberStyle.Black_White]             = UILabel.Effect.Outline;
        m_backgroundColors[ETextNumberStyle.Black_White]    = Color.white;
        m_foregroundColors[ETextNumberStyle.Black_White]    = Color.black;

        m_effects[ETextNumberStyle.White_Black]             = UILabel.Effect.Outline;
        m_backgroundColors[ETextNumberStyle.White_Black]    = Color.black;
        m_foregroundColors[ETextNumberStyle.White_Black]    = Color.white;

        m_effects[ETextNumberStyle.Yellow_Black]             = UILabel.Effect.Outline;
        m_backgroundColors[ETextNumberStyle.Yellow_Black]    = Color.black;
        m_foregroundColors[ETextNumberStyle.Yellow_Black]    = Color.yellow;

        m_effects[ETextNumberStyle.Red_Black]             = UILabel.Effect.Outline;
        m_backgroundColors[ETextNumberStyle.Red_Black]    = Color.black;
        m_foregroundColors[ETextNumberStyle.Red_Black]    = Color.red;
    }

    private void FixedUpdate()
    {
    }

    /// <summary>
    /// Defaults let a caller pass only some arguments; styles left out fall back to White_None.
    /// </summary>
    public void SetCountDownValue(string _text = "", int _value = 0, ETextNumberStyle _textStyle = ETextNumberStyle.White_None, ETextNumberStyle _numberStyle = ETextNumberStyle.White_None)
    {
        // The equal-value check comes first, so text and style arguments are dropped along with
        // the value.
        if (m_countDownValue == _value)
        {
            return;
        }
        
        if (m_countDownValue != _value)
        {
            m_countDownValue = _value;
        }
        
        if (m_countDownText != _text)
        {
            m_countDownText = _text;
        }
        
        if (m_textStyle != _textStyle)
        {
            m_textStyle = _textStyle;
        }
        
        if (m_numberStyle != _numberStyle)
        {
            m_numberStyle = _numberStyle;
        }
        
        // Each accepted call starts its own coroutine and none are stopped, so quick successive
        // calls each display in turn after m_delay.
        StartCoroutine(PlayServerCountDown());

    }

    /// <summary>
    /// Frame-driven count: adds Time.deltaTime to m_timeSpan and shows the label only when the
    /// accumulator equals m_delay exactly. When the whole-second part reaches 1, it decrements the
    /// value and resets the accumulator.
    /// </summary>
    private void PlayClientCountDown()
    {
        if (m_countDownValue > 0)
        {
            // The cast truncates, so any accumulator from 1.00 to 1.99 counts as one elapsed
            // second.
            if ((int)m_timeSpan == 1)
            {
                --m_countDownValue;
                m_timeSpan = 0.0f;
            }
            else
            {
                if (m_timeSpan == m_delay)
                {
                    Play(m_textGameStart, m_countDownValue);
                }

                m_timeSpan += Time.deltaTime;
                // Formats to two decimals and parses back, so 0.0333 becomes 0.03 and the m_delay
                // equality test can match.
                m_timeSpan = float.Parse(m_timeSpan.ToString("#0.00"));
            }
        }
        else if (m_countDownValue <= 0)
        {
			// Clamps negatives to 0 and shows the "will start" text with no number.
			m_countDownValue = 0;
			Play(m_textGameWillStart, 0);

			return;
        }
    }
    
    private IEnumerator PlayServerCountDown()
    {
        yield return new WaitForSeconds(m_delay);
        
        if (m_countDownValue > 0){

            Play(m_countDownText, m_countDownValue);
        }
        
        else if (m_countDownValue <= 0)
        {
            // Any non-positive value is passed as 0 so Play clears the number label.
            Play(m_countDownText, 0);
        }
    }

    private void Play(string _text, int _number)
    {
        m_text.GetComponent<UILabel>().effectStyle    = m_effects[m_textStyle];
        m_text.GetComponent<UILabel>().effectColor    = m_backgroundColors[m_textStyle];
        m_text.GetComponent<UILabel>().color          = m_foregroundColors[m_textStyle];
        m_text.GetComponent<UILabel>().text           = _text;

        if (_number > 0)
        {
            // Rewinds the scale tween to its start before the optional replay below.
            m_number.GetComponent<TweenScale>().tweenFactor = 0.0f;
            
			if ( m_enableHop && _number >= m_hopFrom && _number <= m_hopTo )
			{
                m_number.GetComponent<UIPlayTween>().Play(true);
			}

            m_number.GetComponent<UILabel>().effectStyle      = m_effects[m_numberStyle];
            m_number.GetComponent<UILabel>().effectColor      = m_backgroundColors[m_numberStyle];
            m_number.GetComponent<UILabel>().color            = m_foregroundColors[m_numberStyle];
            // For example, 3 is shown as "3s".
            m_number.GetComponent<UILabel>().text             = _number.ToString() + "s";
        }
        else
        {
            m_number.GetComponent<UILabel>().text           = string.Empty;
        }
    }

    #endregion // !Methode(s)   
}
