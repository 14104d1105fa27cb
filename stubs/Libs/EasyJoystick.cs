// Stand-in for EasyTouch's EasyJoystick (virtual joystick): its two static events, raised by the host. Not the real EasyTouch.
using UnityEngine;

public class MovingJoystick {
	public Vector2 joystickAxis;
}

public class EasyJoystick : MonoBehaviour {
	public delegate void JoystickMoveHandler(MovingJoystick move);
	public delegate void JoystickTouchUpHandler(MovingJoystick move);

	public static event JoystickMoveHandler On_JoystickMove;
	public static event JoystickTouchUpHandler On_JoystickTouchUp;

	internal static void RaiseMove(Vector2 axis) {
		MovingJoystick move = new MovingJoystick();
		move.joystickAxis = axis;
		if (On_JoystickMove != null)
			foreach (JoystickMoveHandler h in On_JoystickMove.GetInvocationList())
				if (Live(h)) h(move);
	}

	internal static void RaiseTouchUp() {
		if (On_JoystickTouchUp != null)
			foreach (JoystickTouchUpHandler h in On_JoystickTouchUp.GetInvocationList())
				if (Live(h)) h(new MovingJoystick());
	}

	// Handlers of destroyed scripts (left subscribed by an earlier scene) are skipped.
	static bool Live(System.Delegate h) {
		Object target = h.Target as Object;
		return ReferenceEquals(target, null) || target;
	}
}
