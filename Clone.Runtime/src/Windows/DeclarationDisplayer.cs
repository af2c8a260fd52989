using UnityEngine;

using TMPro;
namespace Clone.Runtime.Windows;

/// <summary>Port of <c>DeclarationDisplayer</c>: the 声明 (disclaimer) / 心声 (confession) text body
/// shared by the 声明/心声 info windows.</summary>
[PortOf("DeclarationDisplayer.lua")]
[RequireComponent(typeof(LuaHost))]
public class DeclarationDisplayer : MonoBehaviour
{
    private RTLTMPro.RTLTextMeshPro mTxtNormal;
    private TextMeshProUGUI mTxtRich;
    private string mDefaultTxt;
    private bool mInit;

    /// <summary>Grabs the params lazily at first use, so calls that arrive before Awake still work.</summary>
    private void Init()
    {
        // Set before the lookups, so a failed lookup is never retried.
        if (mInit) return;
        mInit = true;
        var comp = LuaHost.Of(this);
        mTxtNormal = comp.Obj<RTLTMPro.RTLTextMeshPro>("txtNormal");
        mTxtRich = comp.Obj<TextMeshProUGUI>("txtRich");
    }

    private void Awake()
    {
        Init();
        GetDefault();
    }

    /// <summary>The normal text's original content (the text a refresh without a new txt falls
    /// back to).</summary>
    private string GetDefault()
    {
        Init();
        // Cached on first read only; later text changes do not move the default.
        if (mDefaultTxt == null && mTxtNormal != null)
        {
            mDefaultTxt = mTxtNormal.OriginalText;
        }

        return mDefaultTxt;
    }

    /// <summary>Fills the normal text view, or the rich text view when rich text is given.</summary>
    public void SetTxt(string txt, string txtRich)
    {
        Init();
        if (string.IsNullOrEmpty(txt)) txt = GetDefault();

        bool showRich = !string.IsNullOrEmpty(txtRich);
        // Without the normal view nothing is set, not even the rich view.
        if (mTxtNormal == null) return;
        mTxtNormal.gameObject.SetActive(!showRich);
        if (mTxtRich != null) mTxtRich.gameObject.SetActive(showRich);

        // Cleared first so the same string set again still counts as a change.
        mTxtNormal.text = null;
        if (showRich)
        {
            mTxtNormal.text = txtRich;
            // The rich view is given the normal view's text after the assignment, so both views
            // hold the same string.
            if (mTxtRich != null) mTxtRich.text = mTxtNormal.text;
        }
        else
        {
            mTxtNormal.text = txt;
        }
    }

    /// <summary>The normal view's shown text.</summary>
    public string ShownText => mTxtNormal != null ? mTxtNormal.OriginalText : null;
}
