// Stand-in for NGUI's UILabel: a text widget. It keeps its text and text settings, measures the printed
// text (NGUIText) and, set to resize, takes the printed size as its own.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeHeight, ResizeFreely }
    public enum Crispness { Never, OnDesktop, Always }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] FontStyle mFontStyle = FontStyle.Normal;
    [SerializeField] UnityEngine.Object mFont;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] int mMaxLineCount = 0;

    public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;

    // Called after each change of the text (a localisation hook of the app).
    public Action mOnTextChanged;
    [NonSerialized] bool mNotifying;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText == value) return;
            mText = value;
            ProcessText();
            if (mOnTextChanged != null && !mNotifying)
            {
                mNotifying = true;
                try { mOnTextChanged(); }
                finally { mNotifying = false; }
            }
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = Mathf.Clamp(value, 0, 256); ProcessText(); }
    }

    public FontStyle fontStyle { get { return mFontStyle; } set { mFontStyle = value; } }

    // The font: an NGUI UIFont or an engine Font.
    public UnityEngine.Object ambigiousFont { get { return mFont; } set { mFont = value; } }

    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; ProcessText(); } }

    public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }

    public bool multiLine
    {
        get { return mMaxLineCount != 1; }
        set { mMaxLineCount = value ? 0 : 1; ProcessText(); }
    }

    public Vector2 printedSize
    {
        get
        {
            UpdateNGUIText();
            return NGUIText.CalculatePrintedSize(NGUIText.WrapText(mText));
        }
    }

    // Loads this label's settings into NGUIText for measuring. A shrinking label takes the largest font size
    // at which the text fits its height.
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.maxLines = mMaxLineCount;
        NGUIText.regionWidth = mOverflow == Overflow.ResizeFreely ? 1000000 : mWidth;
        if (mOverflow == Overflow.ShrinkContent)
            while (NGUIText.fontSize > 1 && NGUIText.CalculatePrintedSize(NGUIText.WrapText(mText)).y > mHeight) --NGUIText.fontSize;
    }

    // A resizing label follows its printed size.
    void ProcessText()
    {
        if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
        Vector2 size = printedSize;
        if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.Max(2, Mathf.RoundToInt(size.x));
        mHeight = Mathf.Max(2, Mathf.RoundToInt(size.y));
    }
}
