/*
 * An empty component, and only one is allowed per game object.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class HitParticleSystem : MonoBehaviour
{
}
