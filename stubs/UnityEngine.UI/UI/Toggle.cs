// Stand-in for the Unity engine (UnityEngine.UI): a click flips isOn; every change of isOn fires onValueChanged, and a group keeps one toggle on.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField] private bool m_IsOn;
		[SerializeField] private ToggleGroup m_Group;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				if (m_Group != null && isActiveAndEnabled && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set { SetToggleGroup(value); }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (m_Group != null)
				m_Group.RegisterToggle(this);
		}

		protected override void OnDisable()
		{
			if (m_Group != null)
				m_Group.UnregisterToggle(this);
			base.OnDisable();
		}

		private void SetToggleGroup(ToggleGroup newGroup)
		{
			if (m_Group != null)
				m_Group.UnregisterToggle(this);
			m_Group = newGroup;
			if (newGroup != null && isActiveAndEnabled)
			{
				newGroup.RegisterToggle(this);
				if (m_IsOn)
					newGroup.NotifyToggleOn(this);
			}
		}

		/// <summary>
		/// Any pointer button flips it here; Unity's Toggle acts only on the left button, and also
		/// on submit.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!isActiveAndEnabled || !IsInteractable())
				return;
			isOn = !isOn;
		}
	}
}
