// Stand-in for the engine (UnityEngine), not the engine itself: only the members this project calls.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; }
		}
	}
}
