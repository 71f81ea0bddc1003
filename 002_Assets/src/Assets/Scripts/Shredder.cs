/*
 * Destroys any Arrow-tagged object that enters this trigger; objects with other tags are left
 * alone.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(Collider2D))]
public class Shredder : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Arrow"))
        {
            Destroy(other.gameObject);
        }
    }
}
