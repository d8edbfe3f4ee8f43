using UnityEngine;

/// <summary>
/// Removes whatever this object collides with.
/// </summary>
public class DestroyBomb : MonoBehaviour {


    // on Collision with (Walls,Tanks,canon and Floor),The Bomb Should Get Destroy
    void OnCollisionEnter2D(Collision2D other)
    {
        Destroy(other.transform.gameObject);
    }
}
