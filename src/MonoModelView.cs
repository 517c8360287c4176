/*
 * Declares an empty component base that implements both IModel and IView for combined roles.
 */
using UnityEngine;

using Brirovel.MVC;

public class MonoModelView : MonoBehaviour, IModel, IView {

}
