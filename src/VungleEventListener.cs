/*
 * Declares an empty component that has no members and subscribes to no ad events.
 */
using UnityEngine;
using Prime31;


public class VungleEventListener : MonoBehaviour
{
}
