// Stand-in for NGUI's UILabel: a text widget that sizes itself to its text (no font rendering).
using UnityEngine;

[AddedOnGetComponent]
public class UILabel : UIWidget
{
    public enum Crispness
    {
        Never,
        OnDesktop,
        Always,
    }

    private string mText = string.Empty;
    private int mFontSize = 16;

    public Crispness keepCrispWhenShrunk { get; set; } = Crispness.OnDesktop;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? string.Empty;
            FitToText();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            mFontSize = value < 1 ? 1 : value;
            FitToText();
        }
    }

    // The label grows and shrinks with its text: an ASCII character is half the font size wide,
    // any other (e.g. a Chinese character) the full font size; one line high.
    private void FitToText()
    {
        if (mText.Length == 0)
            return;
        int halves = 0;
        foreach (char c in mText)
            halves += c < 128 ? 1 : 2;
        // NGUI resizes a label only when its overflow is set to resize freely; this stub always
        // does.
        mWidth = (halves * mFontSize + 1) / 2;
        mHeight = mFontSize;
    }
}
