// Stand-in for the InControl input library: keyboard device profiles evaluated into one active input device.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace InControl
{
	/// <summary>LeftStickX comes first, so a mapping with no Target drives the left stick.</summary>
	public enum InputControlType
	{
		LeftStickX, LeftStickY, RightStickX, RightStickY,
		DPadUp, DPadDown, DPadLeft, DPadRight,
		Action1, Action2
	}

	/// <summary>Where a mapping reads its value: keys held, from the engine's Input.</summary>
	public class InputControlSource
	{
		readonly KeyCode[] keys, negative;

		internal InputControlSource(KeyCode[] keys, KeyCode[] negative)
		{
			this.keys = keys;
			this.negative = negative;
		}

		internal bool IsAxis { get { return negative != null; } }

		internal float Value()
		{
			float v = AnyHeld(keys) ? 1 : 0;
			return IsAxis ? v - (AnyHeld(negative) ? 1 : 0) : v;
		}

		internal bool AnyDown()
		{
			foreach (KeyCode k in keys) if (Input.GetKeyDown(k)) return true;
			return false;
		}

		static bool AnyHeld(KeyCode[] ks)
		{
			foreach (KeyCode k in ks) if (Input.GetKey(k)) return true;
			return false;
		}
	}

	public class InputControlMapping
	{
		public string Handle;
		public InputControlType Target;
		public InputControlSource Source;
	}

	public abstract class UnityInputDeviceProfile
	{
		public string Name;
		public string Meta;
		public string[] SupportedPlatforms = new string[0];
		public float Sensitivity = 1;
		public float LowerDeadZone = 0;
		public float UpperDeadZone = 1;
		public InputControlMapping[] ButtonMappings = new InputControlMapping[0];
		public InputControlMapping[] AnalogMappings = new InputControlMapping[0];

		protected static InputControlSource KeyCodeButton(params KeyCode[] keys)
		{
			return new InputControlSource(keys, null);
		}

		protected static InputControlSource KeyCodeAxis(KeyCode negative, KeyCode positive)
		{
			return new InputControlSource(new[] { positive }, new[] { negative });
		}

		internal bool IsSupportedHere()
		{
			string platform = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "Windows"
				: RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "Mac" : "Linux";
			foreach (string p in SupportedPlatforms)
				if (string.Equals(p, platform, StringComparison.OrdinalIgnoreCase)) return true;
			return false;
		}

		internal float ApplyDeadZones(float raw)
		{
			float v = raw * Sensitivity, a = Mathf.Abs(v);
			if (a < LowerDeadZone) return 0;
			float range = UpperDeadZone - LowerDeadZone;
			float scaled = range > 0 ? Mathf.Min(1, (a - LowerDeadZone) / range) : 1;
			return Mathf.Sign(v) * scaled;
		}
	}

	public class InputControl
	{
		readonly InputDevice device;
		internal float value;
		internal bool pressed, pressedBefore, wasPressed;

		internal InputControl(InputDevice device)
		{
			this.device = device;
		}

		/// <summary>
		/// Every read re-evaluates the profile's keys on the spot in this stub, whereas InControl
		/// updates device state once per frame from its manager's update.
		/// </summary>
		public float Value { get { device.Refresh(); return value; } }
		public bool IsPressed { get { device.Refresh(); return pressed; } }
		public bool WasPressed { get { device.Refresh(); return wasPressed; } }
	}

	public class InputDevice
	{
		readonly UnityInputDeviceProfile profile;
		readonly InputControl[] controls;
		int frame = -1;

		internal InputDevice(UnityInputDeviceProfile profile)
		{
			this.profile = profile;
			controls = new InputControl[Enum.GetValues(typeof(InputControlType)).Length];
			for (int i = 0; i < controls.Length; i++) controls[i] = new InputControl(this);
		}

		InputControl GetControl(InputControlType type) { return controls[(int)type]; }
		public InputControl LeftStickX { get { return GetControl(InputControlType.LeftStickX); } }
		public InputControl LeftStickY { get { return GetControl(InputControlType.LeftStickY); } }
		public InputControl RightStickY { get { return GetControl(InputControlType.RightStickY); } }
		public InputControl DPadUp { get { return GetControl(InputControlType.DPadUp); } }
		public InputControl DPadDown { get { return GetControl(InputControlType.DPadDown); } }
		public InputControl DPadLeft { get { return GetControl(InputControlType.DPadLeft); } }
		public InputControl DPadRight { get { return GetControl(InputControlType.DPadRight); } }
		public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
		public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }

		/// <summary>
		/// Evaluates the profile's mappings on each read (so a host reset never leaves stale values);
		/// WasPressed compares with the pressed state of the last read in an earlier frame.
		/// </summary>
		internal void Refresh()
		{
			if (profile == null) return;
			if (frame != Time.frameCount)
			{
				frame = Time.frameCount;
				foreach (InputControl c in controls) c.pressedBefore = c.pressed;
			}
			var values = new float[controls.Length];
			var down = new bool[controls.Length];
			foreach (InputControlMapping m in profile.ButtonMappings) Apply(m, m.Source.Value(), values, down);
			foreach (InputControlMapping m in profile.AnalogMappings)
				Apply(m, m.Source.IsAxis ? profile.ApplyDeadZones(m.Source.Value()) : m.Source.Value(), values, down);
			for (int i = 0; i < controls.Length; i++)
			{
				controls[i].value = values[i];
				controls[i].pressed = values[i] != 0;
				controls[i].wasPressed = controls[i].pressed && (!controls[i].pressedBefore || down[i]);
			}
		}

		static void Apply(InputControlMapping m, float v, float[] values, bool[] down)
		{
			int i = (int)m.Target;
			if (Mathf.Abs(v) > Mathf.Abs(values[i])) values[i] = v;
			if (m.Source.AnyDown()) down[i] = true;
		}
	}

	public static class InputManager
	{
		static List<InputDevice> devices;

		/// <summary>The first supported profile's device, or a device whose controls all read zero.</summary>
		public static InputDevice ActiveDevice
		{
			get
			{
				// Devices are found lazily on the first read here, whereas InControl has them only
				// after InputManager.Setup runs, usually through its manager component.
				Setup();
				return devices.Count > 0 ? devices[0] : NullDevice;
			}
		}

		static readonly InputDevice NullDevice = new InputDevice(null);

		static void Setup()
		{
			if (devices != null) return;
			devices = new List<InputDevice>();
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = assembly.GetTypes(); }
				catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || t.IsAbstract || !typeof(UnityInputDeviceProfile).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null)
						continue;
					var profile = (UnityInputDeviceProfile)Activator.CreateInstance(t);
					if (profile.IsSupportedHere()) devices.Add(new InputDevice(profile));
				}
			}
		}
	}
}
