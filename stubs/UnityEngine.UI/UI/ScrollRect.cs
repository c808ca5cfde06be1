// Stand-in for the Unity engine (UnityEngine.UI): a drag moves the content; after release it glides on with its velocity, slowed by decelerationRate and held to the viewport by movementType.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Unlike Unity's ScrollRect, this stub takes no scroll-wheel input (there is no OnScroll),
	/// drives no scrollbars and has no onValueChanged event.
	/// </summary>
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, ILayoutGroup
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		[SerializeField] private RectTransform m_Content;
		[SerializeField] private RectTransform m_Viewport;
		[SerializeField] private bool m_Horizontal = true;
		[SerializeField] private bool m_Vertical = true;
		[SerializeField] private MovementType m_MovementType = MovementType.Elastic;
		/// <summary>
		/// Unity makes this and m_Inertia public as the elasticity and inertia properties; in this
		/// stub they are only serialized fields.
		/// </summary>
		[SerializeField] private float m_Elasticity = 0.1f;
		[SerializeField] private bool m_Inertia = true;
		[SerializeField] private float m_DecelerationRate = 0.135f;

		// Runtime state, not copied by Instantiate.
		[System.NonSerialized] private Vector2 _velocity;
		[System.NonSerialized] private bool _dragging;
		[System.NonSerialized] private Vector2 _pointerStartLocalCursor;
		[System.NonSerialized] private Vector2 _contentStartPosition;
		[System.NonSerialized] private Vector2 _prevPosition;
		// Viewport and content extents, in the viewport's local space.
		[System.NonSerialized] private Vector2 _viewMin, _viewMax, _contentMin, _contentMax;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
		public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }
		public Vector2 velocity { get { return _velocity; } set { _velocity = value; } }
		// 0 shows the content's left (bottom) edge, 1 its right (top) edge.
		public float horizontalNormalizedPosition { set { SetNormalizedPosition(value, 0); } }
		public float verticalNormalizedPosition { set { SetNormalizedPosition(value, 1); } }

		// A scroll view made blank for a reference is laid out as the editor's Scroll View: a Viewport holding the Content
		// (see PlayerLoop.AddAuthoredCompanions).
		private void AuthorAsBlank()
		{
			if (m_Content != null)
				return;
			m_Viewport = new GameObject("Viewport", typeof(RectTransform)).GetComponent<RectTransform>();
			m_Viewport.SetParent(transform, false);
			m_Content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
			m_Content.SetParent(m_Viewport, false);
		}

		private RectTransform ViewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

		private static float Get(Vector2 v, int axis) { return axis == 0 ? v.x : v.y; }
		private static void Set(ref Vector2 v, int axis, float value) { if (axis == 0) v.x = value; else v.y = value; }
		private bool Moves(int axis) { return axis == 0 ? m_Horizontal : m_Vertical; }

		/// <summary>
		/// Any pointer button starts, moves and ends a drag in this stub; Unity's ScrollRect
		/// ignores drags that are not made with the left button.
		/// </summary>
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { _velocity = Vector2.zero; }

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (!isActiveAndEnabled || m_Content == null)
				return;
			UpdateBounds();
			_pointerStartLocalCursor = Vector2.zero;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, eventData.pressEventCamera, out _pointerStartLocalCursor);
			_contentStartPosition = m_Content.anchoredPosition;
			_dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			Vector2 localCursor;
			if (!_dragging || !isActiveAndEnabled || !RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, eventData.pressEventCamera, out localCursor))
				return;
			UpdateBounds();
			Vector2 position = _contentStartPosition + (localCursor - _pointerStartLocalCursor);
			Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
			position += offset;
			if (m_MovementType == MovementType.Elastic)
				for (int axis = 0; axis < 2; axis++)
					if (Get(offset, axis) != 0f)
						Set(ref position, axis, Get(position, axis) - RubberDelta(Get(offset, axis), Get(_viewMax - _viewMin, axis)));
			SetContentAnchoredPosition(position);
		}

		public virtual void OnEndDrag(PointerEventData eventData) { _dragging = false; }

		protected virtual void LateUpdate()
		{
			if (m_Content == null)
				return;
			UpdateBounds();
			float deltaTime = Time.unscaledDeltaTime;
			Vector2 offset = CalculateOffset(Vector2.zero);
			if (!_dragging && (offset != Vector2.zero || _velocity != Vector2.zero))
			{
				Vector2 position = m_Content.anchoredPosition;
				for (int axis = 0; axis < 2; axis++)
				{
					float speed = Get(_velocity, axis);
					float p = Get(position, axis);
					if (m_MovementType == MovementType.Elastic && Get(offset, axis) != 0f)
					{
						// Springs back into the viewport.
						p = Mathf.SmoothDamp(p, p + Get(offset, axis), ref speed, m_Elasticity, float.PositiveInfinity, deltaTime);
						if (Mathf.Abs(speed) < 1f)
							speed = 0f;
					}
					else if (m_Inertia)
					{
						// Loses all but decelerationRate of its speed each second; a slow axis stops.
						speed *= Mathf.Pow(m_DecelerationRate, deltaTime);
						if (Mathf.Abs(speed) < 1f)
							speed = 0f;
						p += speed * deltaTime;
					}
					else
						speed = 0f;
					Set(ref _velocity, axis, speed);
					Set(ref position, axis, p);
				}
				if (m_MovementType == MovementType.Clamped)
					position += CalculateOffset(position - m_Content.anchoredPosition);
				SetContentAnchoredPosition(position);
			}
			if (_dragging && m_Inertia && deltaTime > 0f)
			{
				// While dragged, the velocity follows the content's own movement.
				Vector2 newVelocity = (m_Content.anchoredPosition - _prevPosition) / deltaTime;
				_velocity += (newVelocity - _velocity) * Mathf.Clamp01(deltaTime * 10f);
			}
			_prevPosition = m_Content.anchoredPosition;
		}

		protected virtual void SetContentAnchoredPosition(Vector2 position)
		{
			if (!m_Horizontal)
				position.x = m_Content.anchoredPosition.x;
			if (!m_Vertical)
				position.y = m_Content.anchoredPosition.y;
			if (position != m_Content.anchoredPosition)
			{
				m_Content.anchoredPosition = position;
				UpdateBounds();
			}
		}

		private void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null)
				return;
			UpdateBounds();
			float hiddenLength = Get(_contentMax - _contentMin, axis) - Get(_viewMax - _viewMin, axis);
			float shift = Get(_viewMin, axis) - value * hiddenLength - Get(_contentMin, axis);
			if (Mathf.Abs(shift) <= 0.01f)
				return;
			Vector2 position = m_Content.anchoredPosition;
			Set(ref position, axis, Get(position, axis) + shift);
			m_Content.anchoredPosition = position;
			Set(ref _velocity, axis, 0f);
			UpdateBounds();
		}

		private void UpdateBounds()
		{
			RectTransform view = ViewRect;
			Rect viewRect = view.rect;
			_viewMin = viewRect.min;
			_viewMax = viewRect.max;
			if (m_Content == null)
				return;
			Vector3[] corners = new Vector3[4];
			m_Content.GetWorldCorners(corners);
			_contentMin = view.InverseTransformPoint(corners[0]);
			_contentMax = view.InverseTransformPoint(corners[2]);
			// Content smaller than the viewport counts as viewport-sized, placed by its pivot.
			for (int axis = 0; axis < 2; axis++)
			{
				float excess = Get(_viewMax - _viewMin, axis) - Get(_contentMax - _contentMin, axis);
				if (excess <= 0f)
					continue;
				float center = (Get(_contentMin, axis) + Get(_contentMax, axis)) * 0.5f - excess * (Get(m_Content.pivot, axis) - 0.5f);
				float half = Get(_viewMax - _viewMin, axis) * 0.5f;
				Set(ref _contentMin, axis, center - half);
				Set(ref _contentMax, axis, center + half);
			}
		}

		// How far the content, moved by delta, must go back to cover the viewport on each scrolling axis.
		private Vector2 CalculateOffset(Vector2 delta)
		{
			Vector2 offset = Vector2.zero;
			if (m_MovementType == MovementType.Unrestricted)
				return offset;
			for (int axis = 0; axis < 2; axis++)
			{
				if (!Moves(axis))
					continue;
				float min = Get(_contentMin, axis) + Get(delta, axis);
				float max = Get(_contentMax, axis) + Get(delta, axis);
				if (min > Get(_viewMin, axis))
					Set(ref offset, axis, Get(_viewMin, axis) - min);
				else if (max < Get(_viewMax, axis))
					Set(ref offset, axis, Get(_viewMax, axis) - max);
			}
			return offset;
		}

		private static float RubberDelta(float overStretching, float viewSize)
		{
			return (1f - 1f / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1f)) * viewSize * Mathf.Sign(overStretching);
		}
	}
}
