// Stand-in for the ball shooter's scene objects (not available here): the shooter off the centre and its ball, a body
// tagged "Ball".
using UnityEngine;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillShootBall(string root)
        {
            GameObject shooter = Player.Find(root);
            shooter.transform.position = new Vector3(2f, 0f, 0f);
            GameObject ball = Player.Find(root + "/ball");
            ball.tag = "Ball";
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<BoxCollider>();
        }
    }
}
