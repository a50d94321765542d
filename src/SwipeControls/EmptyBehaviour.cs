/*
 * Declares a MonoBehaviour with no members, so it adds no behaviour.
 */
using UnityEngine;
namespace SwipeControls {
public class EmptyBehaviour : MonoBehaviour
{
}
}
