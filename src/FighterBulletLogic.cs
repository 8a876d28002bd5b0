/*
 * Drives a projectile forward at a fixed speed every physics step until its lifespan runs out, and
 * then destroys it. On its first collision it spawns the optional explosion, damages the hit
 * object through its EnemyLogic component if it has one, and removes itself.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class FighterBulletLogic : MonoBehaviour
{
    public Vector3 myTarget;

    public float mySpeed = 10f;

    public int myDamage = 100;

    public float myLifeSpan = 3f;

    private float myLife = 0f;

    public Transform myExplosion;

    public virtual void FixedUpdate()
    {
        if (myLife < myLifeSpan)
        {
            // Velocity is reassigned each physics step, so nothing it hits can slow or deflect the
            // bullet while it lives.
            rigidbody.velocity = transform.forward * mySpeed;
            myLife += Time.deltaTime;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (myExplosion)
            Instantiate(myExplosion, transform.position, Quaternion.identity);
        // The component lookup and the damage call are both resolved by name at runtime.
        object enemy = UnityScript.Lang.UnityRuntimeServices.Invoke(collision.gameObject, "GetComponent", new object[]{"EnemyLogic"}, typeof(MonoBehaviour));
        if (RuntimeServices.ToBool(enemy))
            UnityScript.Lang.UnityRuntimeServices.Invoke(enemy, "ApplyDamageFromFighter", new object[]{myDamage}, typeof(MonoBehaviour));
        Destroy(gameObject);
    }
}
