/*
 * Shows a button image and a localized label for a menu tip. It also reports the label's printed
 * width and an offset, scaled for layout. SetContent sets the image and text together, and the
 * stored key lets the label be translated again.
 */
using UnityEngine;
using GallaNix;
using GallaNix.Localization;

public class MenuButtonTipItem : MonoBehaviour 
{
    public GameObject ButtonMaterial;
    public GameObject ButtonLabel;
    protected string currentKey;

    void Start()
    {
        Util.BringMeshToFrontOfNGUI(this.transform);
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Translates the stored key again, so the label follows the current language.
    /// </summary>
    private void languageChange()
    {
        setButtonLabel(currentKey);
    }

    public virtual void SetContent(string _btnType, string _key)
    {
        setButtonMaterial(_btnType);
        setButtonLabel(_key);
    }

    /// <summary>
    /// A value of exactly 1 leaves the scale unchanged. Other values are clamped to at least 0.5,
    /// so 0.3 becomes 0.5 and 2 stays 2. A child named "Button" must exist.
    /// </summary>
    public void SetButtonScale(float _value)
    {
        if (_value != 1f)
        {
            _value = Mathf.Max(0.5f, _value);
            this.transform.Find("Button").transform.localScale = new Vector3(_value, _value, _value);
        }
    }

    protected void setButtonMaterial(string _btnType)
    {
        string materialPath = getMaterialUrl(_btnType);
        Material buttonMaterial = Resources.Load(materialPath, typeof(Material)) as Material;
        ButtonMaterial.GetComponent<UnityEngine.MeshRenderer>().material = buttonMaterial;
	}

	protected virtual void setButtonLabel(string _key)
	{
		// The key is stored before translating, so languageChange can reapply it.
		currentKey = _key;

		string str = LocalizationManager.Instance.GetTermTranslation(_key);

		ButtonLabel.GetComponent<UILabel>().text = str;
	}

    protected virtual float getLabelSize()
    {
        UILabel label = ButtonLabel.GetComponent<UILabel>();
        // UpdateNGUIText loads this label's font settings into NGUIText's shared state, which
        // CalculatePrintedSize then measures against.
        label.UpdateNGUIText();

        float _widthOfSentence = NGUIText.CalculatePrintedSize(label.text).x;

        return _widthOfSentence;
    }

	public virtual float GetTextSize()
	{
		float labelSize = getLabelSize();

		float unitScale = 0.01f;
		float offsetSize = 0.35f;

		// Example: a 200-wide label gives 200 × 0.01 + 0.35 = 2.35.
		float finalSize = (labelSize * unitScale) + offsetSize;

		return finalSize;
    }

    protected virtual float GetLabelOffset()
    {
		return 0f;
    }

	public virtual float GetTextOffset()
	{
		float labelOffset = GetLabelOffset();
		float unitScale = 0.01f;

		// The base offset is 0, which gives 0. A subclass returning 50 gives 0.5.
		float finalOffset = labelOffset * unitScale;
		return finalOffset;
    }

    protected string getMaterialUrl(string _btnType)
    {
        string url = "";

		return url;
    }
}
