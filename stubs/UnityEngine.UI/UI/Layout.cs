// Stand-in for the Unity engine (UnityEngine.UI): the layout interfaces and bases; no layout pass runs here, rects keep the sizes they are given.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public interface ILayoutElement
	{
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
	}

	public interface ILayoutController { }

	public interface ILayoutGroup : ILayoutController { }

	public abstract class LayoutGroup : UIBehaviour, ILayoutGroup { }

	public class LayoutRebuilder
	{
		// Nothing lays rects out in the stand-in, so a rebuild has nothing to move.
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }

		public static void MarkLayoutForRebuild(RectTransform rect) { }
	}

	public class CanvasScaler : UIBehaviour
	{
		[SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800, 600);

		public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
	}
}
