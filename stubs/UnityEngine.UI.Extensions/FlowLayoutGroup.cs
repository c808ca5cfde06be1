// Stand-in for UI Extensions (UnityEngine.UI.Extensions): a flow layout group holding its column limit; no layout pass runs here.
namespace UnityEngine.UI.Extensions
{
	public class FlowLayoutGroup : LayoutGroup
	{
		[SerializeField] private int m_MaxColumnCount;

		public int MaxColumnCount { get { return m_MaxColumnCount; } set { m_MaxColumnCount = value; } }
	}
}
