// Stand-in for Unity's UnityEngine.UI layout components: LayoutGroup and its kinds, LayoutElement,
// ContentSizeFitter, AspectRatioFitter, LayoutRebuilder. Settings are kept; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] protected RectOffset m_Padding = new RectOffset();
		[SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		/// <summary>
		/// Setting padding or alignment only stores it here; in Unity it marks the layout for a
		/// rebuild that moves the children.
		/// </summary>
		public RectOffset padding { get => m_Padding; set => m_Padding = value; }
		public TextAnchor childAlignment { get => m_ChildAlignment; set => m_ChildAlignment = value; }
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
		public bool childControlWidth { get; set; } = true;
		public bool childControlHeight { get; set; } = true;
		public bool reverseArrangement { get; set; }
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }
		public Axis startAxis { get; set; }
		public Constraint constraint { get; set; }
		public int constraintCount { get; set; } = 2;
	}

	public class LayoutElement : UIBehaviour
	{
		public bool ignoreLayout { get; set; }
		public float preferredWidth { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;
		public float flexibleWidth { get; set; } = -1f;
		public float flexibleHeight { get; set; } = -1f;
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }

		/// <summary>
		/// The fit is only stored; in Unity it resizes the RectTransform to its content.
		/// </summary>
		public FitMode horizontalFit { get; set; }
		public FitMode verticalFit { get; set; }
	}

	public class AspectRatioFitter : UIBehaviour
	{
		/// <summary>Nothing is laid out, so marking the layout for a rebuild does nothing.</summary>
		protected void SetDirty() { }
	}

	public class LayoutRebuilder
	{
		/// <summary>Nothing is laid out, so there is nothing to rebuild.</summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}
}
