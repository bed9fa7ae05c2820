/*
 * Spawns a friction effect at the first contact point when the object named Car is hit by a
 * rigidbody named CarAI.
 */
using UnityEngine;

public class CarCollider : MonoBehaviour {

    void OnCollisionEnter(Collision collision)
    {
        if (collision.rigidbody != null && collision.rigidbody.name.Equals("CarAI") && transform.name.Equals("Car") && collision.contacts.Length > 0)
        {
            StartCoroutine(EffectManager.ShowFrictByCarEffect(collision.contacts[0].point));
        }
    }
}
