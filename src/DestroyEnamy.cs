/*
 * Waits until its object has a Rigidbody2D, as BlastBomb.destroyEnemy adds to blasted pieces, then
 * one second later destroys the object's grandparent; isCalled is set before the wait, so Update
 * starts this only once.
 */
using UnityEngine;
using System.Collections;

public class DestroyEnamy : MonoBehaviour
{
    
    internal bool isCalled;
	// Use this for initialization
	void Start ()
	{
	    isCalled = false;

	}

	// Update is called once per frame
	void Update ()
	{
	    if(gameObject.rigidbody2D && !isCalled)
	    {
	        StartCoroutine("destroyParts", gameObject);
	    }
	}

    IEnumerator destroyParts(GameObject enemy)
    {
        isCalled = true;
        yield return new WaitForSeconds(1);
        Destroy(enemy.transform.parent.parent.gameObject);
    }
}
