// Stand-in for TextMeshPro: texts with their string, direction, alignment and font, font assets with
// their fallbacks and material. The setters that the plugin patches are kept out of line, so that
// Harmony's patches are seen by every caller.
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, TopRight, Left, Center, Right, MidlineLeft, MidlineRight }

    public class TMP_FontAsset : Object
    {
        public List<TMP_FontAsset> fallbackFontAssetTable { get; } = new List<TMP_FontAsset>();
        public Material material { get; set; }
    }

    public class TMP_Text : Behaviour
    {
        private string m_text;
        private TMP_FontAsset m_fontAsset;

        public string text
        {
            get => m_text;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => m_text = value;
        }

        public bool isRightToLeftText { get; set; }
        public TextAlignmentOptions alignment { get; set; }

        public TMP_FontAsset font
        {
            get => m_fontAsset;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => m_fontAsset = value;
        }

        /// <summary>The material the text is drawn with: its font's.</summary>
        public Material fontMaterial => font?.material;
    }

    public class TextMeshProUGUI : TMP_Text
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnEnable() { }
    }
}
