// Stand-in for Unity's UnityEngine.UI graphics: Graphic, MaskableGraphic, Image, RawImage, Text, VertexHelper,
// BaseMeshEffect, Shadow, Mask, RectMask2D. Values are kept; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = new Color(1f, 1f, 1f, 1f);
		[SerializeField] bool m_RaycastTarget = true;
		[SerializeField] protected Material m_Material;
		CanvasRenderer m_CanvasRenderer;
		static Material s_DefaultMaterial;

		public virtual Color color { get => m_Color; set => m_Color = value; }
		public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }

		/// <summary>Without a material of its own, the default one that all graphics share.</summary>
		public virtual Material material
		{
			get => m_Material != null ? m_Material : s_DefaultMaterial ??= new Material();
			set => m_Material = value;
		}

		public RectTransform rectTransform => transform as RectTransform;

		public CanvasRenderer canvasRenderer
		{
			get
			{
				if (m_CanvasRenderer == null)
					m_CanvasRenderer = GetComponent<CanvasRenderer>();
				if (m_CanvasRenderer == null)
					m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
				return m_CanvasRenderer;
			}
		}

		/// <summary>Nothing fades: the alpha is set at once.</summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			canvasRenderer.SetAlpha(alpha);
		}

		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		Sprite m_OverrideSprite;
		float m_FillAmount = 1f;

		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }
		/// <summary>Kept between 0 and 1.</summary>
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
		public bool preserveAspect { get; set; }
		public float pixelsPerUnitMultiplier { get; set; } = 1f;
		public float alphaHitTestMinimumThreshold { get; set; }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = string.Empty;

		public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
	}

	/// <summary>The vertices of a graphic; none are made, since nothing is drawn.</summary>
	public class VertexHelper
	{
		public void Clear() { }
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class Shadow : BaseMeshEffect
	{
		public override void ModifyMesh(VertexHelper vh) { }
	}

	public class Mask : UIBehaviour { }

	public class RectMask2D : UIBehaviour { }
}
