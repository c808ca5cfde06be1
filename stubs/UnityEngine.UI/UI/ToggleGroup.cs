// Stand-in for the Unity engine (UnityEngine.UI): switches off the other toggles of the group when one is switched on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] private bool m_AllowSwitchOff;
		[System.NonSerialized] private readonly List<Toggle> _toggles = new List<Toggle>();

		public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

		internal void RegisterToggle(Toggle toggle)
		{
			if (!_toggles.Contains(toggle))
				_toggles.Add(toggle);
		}

		internal void UnregisterToggle(Toggle toggle) { _toggles.Remove(toggle); }

		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in _toggles.ToArray())
				if (other != toggle)
					other.isOn = false;
		}

		internal bool AnyTogglesOn() { return _toggles.Exists(t => t.isOn); }
	}
}
