// Stand-in for NGUI's image widgets and their art holders: UISprite (a sprite of an atlas, by name),
// UITexture (a whole texture), UIAtlas and UIFont. Art is never drawn; names and textures are kept.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    // Takes the texture's own size.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture == null) return;
        mWidth = Mathf.Max(2, mTexture.width);
        mHeight = Mathf.Max(2, mTexture.height);
    }
}

// An atlas of sprites (art: the stand-in holds none).
public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
    [SerializeField] Font mDynamicFont;
    [SerializeField] FontStyle mDynamicFontStyle = FontStyle.Normal;

    public Font dynamicFont { get { return mDynamicFont; } set { mDynamicFont = value; } }
    public FontStyle dynamicFontStyle { get { return mDynamicFontStyle; } set { mDynamicFontStyle = value; } }
}
