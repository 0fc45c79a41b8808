using UnityEngine;

namespace iO
{
	/// <summary>
	/// Holds the control schemes and keeps exactly one enabled: the standard scheme while a
	/// joystick is present, otherwise the preferred selectable one.
	/// </summary>
	public class InputManager : MonoBehaviour
	{
		private const string PREFERREDKEY = "controls-preferred";

		public StandardControlScheme standardControlScheme;
		public ControlScheme[] selectableControlSchemes;

		private static InputManager instance;

		public static InputManager Instance {
			get { return instance; }
		}

		private bool showHelpOverlay;
		private bool joystickApplied;

		void Awake()
		{
			if (instance != null)
			{
				Debug.LogError("Multiple InputManagers present in the scene!", this);
			}

			instance = this;
		}

		void Start()
		{
			ApplyControlScheme();
		}

		/// <summary>
		/// Only a change of the joystick state switches schemes here, so a scheme enabled by hand
		/// (TestControlsGUI) stays enabled until then.
		/// </summary>
		void Update()
		{
			if (Game.IsJoystickEnabled != joystickApplied)
			{
				ApplyControlScheme();
			}
		}

		/// <summary>
		/// Index into selectableControlSchemes, kept in PlayerPrefs across restarts.
		/// </summary>
		public int PreferredControlScheme {
			get {
				return PlayerPrefs.GetInt(PREFERREDKEY, 0);
			}
			set {
				PlayerPrefs.SetInt(PREFERREDKEY, value);
				PlayerPrefs.Save();
				ApplyControlScheme();
			}
		}

		public bool ShowHelpOverlay {
			get {
				return showHelpOverlay;
			}
			set {
				showHelpOverlay = value;

				if (standardControlScheme != null)
				{
					standardControlScheme.showHelpOverlay = value;
				}

				foreach (ControlScheme scheme in selectableControlSchemes)
				{
					if (scheme != null)
					{
						scheme.showHelpOverlay = value;
					}
				}
			}
		}

		/// <summary>
		/// The first enabled scheme among the standard and the selectable ones, or null when none
		/// is enabled or its object is switched off.
		/// </summary>
		public ControlScheme ActiveControlScheme {
			get {
				if (IsActive(standardControlScheme))
				{
					return standardControlScheme;
				}

				foreach (ControlScheme scheme in selectableControlSchemes)
				{
					if (IsActive(scheme))
					{
						return scheme;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// True while the active scheme gives no torque, scale or brake, or there is no active
		/// scheme.
		/// </summary>
		public bool Idle {
			get {
				ControlScheme scheme = ActiveControlScheme;
				return scheme == null
					|| (scheme.GetTorqueAxis() == 0f && scheme.GetScaleAxis() == 0f && scheme.GetBrakeAxis() == 0f);
			}
		}

		static bool IsActive(ControlScheme scheme)
		{
			return scheme != null && scheme.enabled && scheme.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// Disables every scheme, then enables the one for the current joystick state and
		/// preference.
		/// </summary>
		void ApplyControlScheme()
		{
			joystickApplied = Game.IsJoystickEnabled;

			ControlScheme chosen = null;
			if (joystickApplied)
			{
				chosen = standardControlScheme;
			}
			else
			{
				int preferred = PreferredControlScheme;
				if (preferred >= 0 && preferred < selectableControlSchemes.Length)
				{
					chosen = selectableControlSchemes[preferred];
				}
				else
				{
					Debug.LogError("Preferred control scheme " + preferred + " does not exist!", this);
				}
			}

			if (standardControlScheme != null)
			{
				standardControlScheme.enabled = false;
			}

			foreach (ControlScheme scheme in selectableControlSchemes)
			{
				if (scheme != null)
				{
					scheme.enabled = false;
				}
			}

			if (chosen != null)
			{
				chosen.enabled = true;
			}
		}
	}
}
