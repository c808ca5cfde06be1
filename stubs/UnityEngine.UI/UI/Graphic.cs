// Stand-in for the Unity engine (UnityEngine.UI): graphics keep their values; a cross-fade really moves the renderer's alpha frame by frame.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		[System.NonSerialized] private CanvasRenderer _canvasRenderer;
		[System.NonSerialized] private Coroutine _fade;

		/// <summary>
		/// The setter in this stub only stores the color. Unity's Graphic also marks its vertices
		/// dirty, so the canvas rebuilds it.
		/// </summary>
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public CanvasRenderer canvasRenderer
		{
			get
			{
				if (_canvasRenderer == null)
					_canvasRenderer = GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
				return _canvasRenderer;
			}
		}

		// Tweens the renderer's alpha to the target over the duration; at once when inactive or with no duration.
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			if (_fade != null)
				StopCoroutine(_fade);
			_fade = null;
			if (duration <= 0f || !isActiveAndEnabled)
			{
				canvasRenderer.SetAlpha(alpha);
				return;
			}
			_fade = StartCoroutine(FadeAlpha(canvasRenderer.GetAlpha(), alpha, duration, ignoreTimeScale));
		}

		private IEnumerator FadeAlpha(float from, float to, float duration, bool ignoreTimeScale)
		{
			for (float elapsed = 0f; elapsed < duration; )
			{
				elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				canvasRenderer.SetAlpha(Mathf.Lerp(from, to, elapsed / duration));
				yield return null;
			}
			_fade = null;
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] private Texture m_Texture;

		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] private string m_Text = string.Empty;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
	}
}
