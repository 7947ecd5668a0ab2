// Stand-in for NGUI's UISprite, written for this project: not NGUI's code.
using UnityEngine;

/// <summary>A widget showing the atlas sprite of that name, filled to fillAmount (0..1).</summary>
public class UISprite : UIWidget
{
    [SerializeField] protected string mSpriteName;
    [SerializeField] protected float mFillAmount = 1f;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = System.Math.Clamp(value, 0f, 1f); } }
}
