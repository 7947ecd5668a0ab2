// Stand-in for NGUI's UITexture, written for this project: not NGUI's code.
using UnityEngine;

/// <summary>A widget showing the uvRect part of a texture.</summary>
public class UITexture : UIWidget
{
    [SerializeField] protected Texture mTexture;
    [SerializeField] protected Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
    public Rect uvRect { get { return mRect; } set { mRect = value; } }
}
