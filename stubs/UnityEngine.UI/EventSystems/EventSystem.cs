// Stand-in for the Unity engine (UnityEngine.UI): the event system; the enabled one is current.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		public int pixelDragThreshold { get; set; } = 10;

		protected override void OnEnable()
		{
			base.OnEnable();
			if (current == null)
				current = this;
		}

		protected override void OnDisable()
		{
			if (current == this)
				current = null;
			base.OnDisable();
		}
	}
}
