// Stand-in for the Unity engine (UnityEngine.UI): base of the controls; tracks the pointer and plays the animator triggers of the Animation transition.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		[SerializeField] private Transition m_Transition = Transition.ColorTint;
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Graphic m_TargetGraphic;
		[System.NonSerialized] private bool _isPointerInside;
		[System.NonSerialized] private bool _isPointerDown;

		public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
		public Animator animator { get { return GetComponent<Animator>(); } }

		// A control made blank for a reference carries the animator its animation transition plays (see PlayerLoop.AddAuthoredCompanions).
		private void AuthorAsBlank()
		{
			if (GetComponent<Animator>() == null)
				gameObject.AddComponent<Animator>();
		}

		protected override void Awake()
		{
			base.Awake();
			// As the editor does when the control is added: the target graphic is the object's own.
			if (m_TargetGraphic == null)
				m_TargetGraphic = GetComponent<Graphic>();
		}

		// Interactable, and no parent canvas group forbids it.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable)
				return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && !group.interactable)
					return false;
			}
			return true;
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (!IsInteractable())
				return;
			_isPointerDown = true;
			PlayState();
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			_isPointerDown = false;
			PlayState();
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			_isPointerInside = true;
			PlayState();
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			_isPointerInside = false;
			PlayState();
		}

		private void PlayState()
		{
			Animator stateAnimator = animator;
			if (m_Transition != Transition.Animation || stateAnimator == null || !isActiveAndEnabled)
				return;
			if (!IsInteractable())
				stateAnimator.SetTrigger("Disabled");
			else if (_isPointerDown && _isPointerInside)
				stateAnimator.SetTrigger("Pressed");
			else
				stateAnimator.SetTrigger(_isPointerInside ? "Highlighted" : "Normal");
		}
	}
}
