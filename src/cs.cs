/*
 * Flies a unit at a constant altitude that destroys itself after 13 seconds. With no target,
 * Update starts findTargets, which waits a random delay and then picks a random collider within 60
 * units. The unit turns toward its target and fires from a random muzzle while within 35 units.
 * Once it has found a target (canShoot) and no longer has one, findWayHome picks a random
 * fighterLaunch object and sets goingHome, after which no new search or shooting happens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cs : MonoBehaviour
{
    public Transform[] shootFrom;

    public LayerMask targetMask = -1 /*Everything*/;

    public Transform myTarget;

    public Transform myProjectile;

    public Transform myMBlast;

    public float targetCounter = 2f;

    public float flyingtime = 0f;

    private int bullets = 0;

    private bool goingHome = false;

    private float myY;

    private bool canShoot = false;

    public virtual void Start()
    {
        // The starting height is captured once and forced back onto the rigidbody every frame.
        myY = rigidbody.position.y;
    }

    public virtual void Update()
    {
        flyingtime += Time.deltaTime;
        if (flyingtime > 13f)
            Destroy(gameObject);
        if (myTarget)
        {
            // rotate to look at target
            Vector3 correctedTarget;
            Vector3 lookAt;
            Vector3 position;
            Transform firePoint;
            Vector3 targetPos;
            Transform proj;

            correctedTarget = myTarget.transform.position;
            correctedTarget.y = myY;
            lookAt = ((correctedTarget) - rigidbody.position);
            // Lerping by deltaTime turns only part of the way each frame, so the unit arcs toward
            // the target at speed 20.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(lookAt), Time.deltaTime);
            rigidbody.velocity = transform.forward*20;
            position = rigidbody.position;
            position.y = myY;
            rigidbody.position = position;
            if (!(goingHome))
            {
                // Fires on every frame it is within 35 units.
                if (Vector3.Distance(rigidbody.position, correctedTarget) < 35 && !goingHome)
                {
                    // Random.Range with integers excludes the upper bound, giving indices 0 to 2,
                    // so shootFrom needs at least three entries.
                    firePoint = shootFrom[UnityEngine.Random.Range(0, 3)];
                    targetPos = myTarget.position - firePoint.position;
                    Instantiate(myMBlast, firePoint.position, firePoint.rotation);
                    proj = (Transform)Instantiate(myProjectile, firePoint.position, Quaternion.LookRotation(targetPos));
                    // Keeps the new projectile from colliding with the unit that fired it.
                    Physics.IgnoreCollision(proj.collider, collider);

                    bullets++;
                }
            }
        }
        else if (!(canShoot) && !(goingHome))
            StartCoroutine_Auto(findTargets());
        else
            findWayHome();
    }

    public virtual IEnumerator findTargets()
    {
        Vector3 localActualTarget;
        Collider[] targets;

        if (!(goingHome))
        {
            localActualTarget = rigidbody.position;
            localActualTarget.y = 0.5f;
            // The sphere centre is taken before the random 0.5–2.5 second wait, at y 0.5.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
            targets = Physics.OverlapSphere(localActualTarget, 60, targetMask.value);
            if (targets.Length > 0)
            {
                // The exclusive upper bound of Random.Range means any collider can be picked.
                myTarget = targets[UnityEngine.Random.Range(0, targets.Length)].transform;
                canShoot = true;
            }
        }
    }

    public virtual void findWayHome()
    {
        GameObject[] targets;

        if (!(goingHome))
        {
            targets = GameObject.FindGameObjectsWithTag("fighterLaunch");
            if (targets.Length > 0)
            {
                myTarget = targets[UnityEngine.Random.Range(0, targets.Length)].transform;
                // goingHome is set only when a launch object was found. Otherwise the search
                // repeats on later frames.
                if (myTarget)
                    goingHome = true;
            }
        }
    }
}
