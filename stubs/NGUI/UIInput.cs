// Stand-in for NGUI's UIInput: a text field shown through its label. The label shows the value, or the
// default text while the value is empty and the field is not selected. Typing is setting value (onChange
// runs); Submit() runs onSubmit, as NGUI does when the keyboard's done/return is pressed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    // The input whose onChange or onSubmit is running, and the selected (focused) input.
    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";
    [NonSerialized] string mDefaultText = "";
    [NonSerialized] bool mDoInit = true;

    // The label's text at start is the default text.
    void Init()
    {
        if (!mDoInit || label == null) return;
        mDoInit = false;
        mDefaultText = label.text;
    }

    // As NGUI, the label is redrawn only for a value already set; a label the code filled stays.
    void Start() { Init(); if (!string.IsNullOrEmpty(mValue)) UpdateLabel(); }

    public string defaultText
    {
        get { Init(); return mDefaultText; }
        set { Init(); mDefaultText = value; UpdateLabel(); }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            Init();
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            if (current == null)
            {
                current = this;
                try { EventDelegate.Execute(onChange); }
                finally { current = null; }
            }
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (!value) { if (isSelected) UICamera.selectedObject = null; }
            else UICamera.selectedObject = gameObject;
        }
    }

    // Pressing return (or done on the phone's keyboard).
    public void Submit()
    {
        if (!NGUITools.GetActive(this)) return;
        if (current == null)
        {
            current = this;
            try { EventDelegate.Execute(onSubmit); }
            finally { current = null; }
        }
    }

    protected virtual void OnSelect(bool isSelected)
    {
        if (isSelected) selection = this;
        else if (selection == this) selection = null;
        UpdateLabel();
    }

    public void UpdateLabel()
    {
        if (label == null) return;
        Init();
        bool empty = string.IsNullOrEmpty(mValue);
        label.text = empty ? (isSelected ? "" : mDefaultText) : mValue;
    }
}
