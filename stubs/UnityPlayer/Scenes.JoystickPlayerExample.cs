// Stand-in for the joystick example's scene objects (not available here): the speed its rigidbody is pushed with.
namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillJoystickPlayerExample(string root)
        {
            Player.Find(root).GetComponent<JoystickPlayerExample>().speed = 10f;
        }
    }
}
