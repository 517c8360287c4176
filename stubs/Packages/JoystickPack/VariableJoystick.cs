// Stand-in for Joystick Pack's VariableJoystick (asset not available here).
public class VariableJoystick : Joystick
{
}
