// Stand-in for TextMesh Pro's text (TMPro.TMP_Text, TextMeshProUGUI) and its font asset and enums. The text and the
// settings are kept (a text that names no font has the shared default font asset); nothing is laid out or drawn, so
// sizes come out as zero.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, MidlineLeft, Midline, MidlineRight, CaplineLeft, Capline, CaplineRight }

	public enum VerticalAlignmentOptions { Top, Middle, Bottom, Baseline, Geometry, Capline }

	[Flags]
	public enum FontStyles { Normal = 0, Bold = 1, Italic = 2 }

	public class TMP_Asset : ScriptableObject
	{
		public Material material;
	}

	public class TMP_FontAsset : TMP_Asset
	{
		public float tabSize = 10f;
	}

	public struct TMP_LineInfo
	{
		public int characterCount;
		public int firstCharacterIndex;
		public float length;
	}

	public class TMP_TextInfo
	{
		public int lineCount;
		public TMP_LineInfo[] lineInfo = new TMP_LineInfo[1];
	}

	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] protected string m_text = string.Empty;
		TMP_FontAsset m_fontAsset;
		/// <summary>The font asset of texts that name none, shared by all of them (TMP's default font asset).</summary>
		static TMP_FontAsset s_DefaultFont;

		public virtual string text { get => m_text; set => m_text = value; }
		public TMP_FontAsset font
		{
			get => m_fontAsset ??= s_DefaultFont ??= ScriptableObject.CreateInstance<TMP_FontAsset>();
			set => m_fontAsset = value;
		}
		public float fontSize { get; set; } = 36f;
		public FontStyles fontStyle { get; set; }
		public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
		public VerticalAlignmentOptions verticalAlignment { get; set; } = VerticalAlignmentOptions.Top;
		public bool enableWordWrapping { get; set; } = true;
		public Vector4 margin { get; set; }
		public float renderedWidth => 0f;

		public float alpha
		{
			get => color.a;
			set { Color c = color; c.a = value; color = c; }
		}

		public void SetText(string sourceText, bool syncTextInputBox = true) => text = sourceText;

		public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }

		public Vector2 GetPreferredValues() => new Vector2(0f, 0f);

		public Vector2 GetPreferredValues(float width, float height) => new Vector2(0f, 0f);

		/// <summary>The whole text counts as one line (nothing is laid out); an empty text has no line.</summary>
		public TMP_TextInfo GetTextInfo(string text)
		{
			var info = new TMP_TextInfo();
			if (!string.IsNullOrEmpty(text))
			{
				info.lineCount = 1;
				info.lineInfo[0].characterCount = text.Length;
			}
			return info;
		}
	}

	public class TextMeshProUGUI : TMP_Text { }

	public static class TMP_TextUtilities
	{
		/// <summary>Nothing is drawn, so no link is ever under the pointer.</summary>
		public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) => -1;
	}
}
