// Replacement for the InControl input plug-in: player actions bound to keys (read through
// UnityEngine.Input) and to the controls of a device. The host presses a device's controls with
// InputDevice.Hold, as a pad would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl
{
	public enum Key
	{
		LeftArrow, RightArrow, DownArrow, UpArrow, LeftShift, RightShift, Space, F, A
	}

	public enum InputControlType
	{
		LeftStickLeft, LeftStickRight, LeftStickDown, LeftStickUp, Action1, Action2, Action3, Action4, LeftTrigger, RightTrigger, Command
	}

	public class InputControl
	{
		internal readonly ButtonState mState = new ButtonState();

		public bool IsPressed => mState.held;
		public bool WasPressed => mState.down;
	}

	public class InputDevice
	{
		private readonly Dictionary<InputControlType, InputControl> mControls = Enum.GetValues(typeof(InputControlType)).Cast<InputControlType>().ToDictionary(c => c, c => new InputControl());

		public InputControl Command => GetControl(InputControlType.Command);

		public InputControl GetControl(InputControlType control) => mControls[control];

		// The host holds these controls, and releases the others, from the next frame on.
		public void Hold(IEnumerable<InputControlType> controls)
		{
			foreach(KeyValuePair<InputControlType, InputControl> control in mControls)
				control.Value.mState.Set(controls.Contains(control.Key));
		}
	}

	public static class InputManager
	{
		public static InputDevice ActiveDevice { get; set; } = new InputDevice();
	}

	public class PlayerActionSet
	{
		public PlayerAction CreatePlayerAction(string name) => new PlayerAction();

		public PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negativeAction, PlayerAction positiveAction) => new PlayerOneAxisAction(negativeAction, positiveAction);
	}

	// A key binding reads the keyboard; a control binding reads the action's Device, or the active
	// device when none is set.
	public class PlayerAction
	{
		private readonly List<Key> mKeys = new List<Key>();
		private readonly List<InputControlType> mControls = new List<InputControlType>();

		public InputDevice Device { get; set; }

		public void AddDefaultBinding(Key key)
		{
			if(!mKeys.Contains(key))
				mKeys.Add(key);
		}

		public void AddDefaultBinding(InputControlType control)
		{
			if(!mControls.Contains(control))
				mControls.Add(control);
		}

		private IEnumerable<ButtonState> Buttons()
		{
			InputDevice device = Device ?? InputManager.ActiveDevice;
			foreach(Key key in mKeys)
				yield return Input.State((KeyCode)Enum.Parse(typeof(KeyCode), key.ToString()));
			foreach(InputControlType control in mControls)
				yield return device.GetControl(control).mState;
		}

		public bool IsPressed => Buttons().Any(b => b.held);
		public bool WasPressed => Buttons().Any(b => b.down);
		public float Value => IsPressed ? 1f : 0f;
	}

	public class PlayerOneAxisAction
	{
		private readonly PlayerAction mNegative;
		private readonly PlayerAction mPositive;

		internal PlayerOneAxisAction(PlayerAction negative, PlayerAction positive)
		{
			mNegative = negative;
			mPositive = positive;
		}

		public float Value => mPositive.Value - mNegative.Value;
	}
}
