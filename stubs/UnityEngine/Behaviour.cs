// Stand-in for the Unity engine: Behaviour, a component that can be switched on and off.
namespace UnityEngine {
	public class Behaviour : Component {
		internal bool isEnabled = true;

		// On a script, switching it sends OnEnable/OnDisable while its object is active, and stops or
		// resumes its Update, FixedUpdate, LateUpdate and OnGUI.
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				MonoBehaviour script = this as MonoBehaviour;
				if ((object)script != null) Host.UpdateLive(script);
			}
		}
	}
}
