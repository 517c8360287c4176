/// <summary>
/// Chooses which joystick axes count: both, horizontal only, or vertical only.
/// </summary>
public enum AxisOptions
{
	Both,
	Horizontal,
	Vertical
}
