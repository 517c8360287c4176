/// <summary>
/// Chooses whether the joystick is fixed, floating or dynamic.
/// </summary>
public enum JoystickType
{
	Fixed,
	Floating,
	Dynamic
}
