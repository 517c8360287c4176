/*
 * Declares an empty component with no fields or behaviour that can be attached to any GameObject.
 */
using UnityEngine;

namespace Invector.Utils
{
    public class vComment : MonoBehaviour
    {
    }
}
