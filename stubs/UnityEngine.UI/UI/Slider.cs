// Stand-in for the Unity engine (UnityEngine.UI): value kept within min/max (whole numbers if asked), onValueChanged fired on each change, dragging over the handle's area sets it.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Unlike Unity's Slider, this stub moves no fill or handle graphics, and a press without a
	/// drag leaves the value alone, since there is no pointer-down handler.
	/// </summary>
	public class Slider : Selectable, IDragHandler
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] private RectTransform m_HandleRect;
		[SerializeField] private Direction m_Direction = Direction.LeftToRight;
		[SerializeField] private float m_MinValue;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] private bool m_WholeNumbers;
		[SerializeField] private float m_Value;
		[SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

		public RectTransform handleRect { get { return m_HandleRect; } set { m_HandleRect = value; } }
		public Direction direction { get { return m_Direction; } set { m_Direction = value; } }
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public virtual float value
		{
			get { return m_Value; }
			set { Set(value); }
		}

		private void Set(float input)
		{
			float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_WholeNumbers)
				newValue = (float)System.Math.Round(newValue);
			if (m_Value == newValue)
				return;
			m_Value = newValue;
			m_OnValueChanged.Invoke(newValue);
		}

		// The pointer's place along the handle's area, from min to max in the slider's direction.
		public virtual void OnDrag(PointerEventData eventData)
		{
			RectTransform area = m_HandleRect != null ? m_HandleRect.parent as RectTransform : null;
			if (!isActiveAndEnabled || !IsInteractable() || area == null)
				return;
			int axis = m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? 0 : 1;
			Vector2 local;
			if (area.rect.size[axis] <= 0f || !RectTransformUtility.ScreenPointToLocalPointInRectangle(area, eventData.position, eventData.pressEventCamera, out local))
				return;
			float t = Mathf.Clamp01((local - area.rect.position)[axis] / area.rect.size[axis]);
			if (m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom)
				t = 1f - t;
			value = Mathf.Lerp(m_MinValue, m_MaxValue, t);
		}
	}
}
