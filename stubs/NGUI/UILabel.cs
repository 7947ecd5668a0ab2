// Stand-in for NGUI's UILabel, written for this project: not NGUI's code.
using UnityEngine;

/// <summary>A widget showing a line of text.</summary>
public class UILabel : UIWidget
{
    [SerializeField] protected string mText = "";

    public string text { get { return mText; } set { mText = value; } }
}
