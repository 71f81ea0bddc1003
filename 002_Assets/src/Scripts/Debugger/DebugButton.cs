/*
 * An empty component that only exists alongside a DebugController.
 */
using UnityEngine;


[DisallowMultipleComponent, RequireComponent(typeof(DebugController))]
public class DebugButton : MonoBehaviour
{
}
