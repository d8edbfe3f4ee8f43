/*
 * Turns a bomb into a delayed area blast: a collision starts Blast, which waits one second, plays
 * the blast sound and animation, gathers colliders within Radius and, for each tagged target not
 * shielded by a wall, updates score or civilian state before destroyEnemy flings it apart.
 * OnEnable resets the animator flag and tilt whenever the bomb is activated, and looks up the
 * Shooter that Blast later uses for civilians.
 */
using UnityEngine;
using System.Collections;

public class BlastBomb : MonoBehaviour
{
    public float Radius = 2;
    
    public float Force = 100;

    Transform objChild;

    enemyDestroy varEnemyDestroy;

    Shooter callShooter;
    // Use this for initialization
    void Start()
    {
        varEnemyDestroy = FindObjectOfType(typeof(enemyDestroy)) as enemyDestroy;
    }

    // Enable Called on Every time Bomb Gets instantiate
    void OnEnable()
    {
        //Setting Animation Parameter
        transform.GetComponent<Animator>().SetBool("isBlast", false);
        transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, 0, -45);
        callShooter = FindObjectOfType(typeof(Shooter)) as Shooter;
    }



    void OnCollisionEnter2D(Collision2D coll)
    {
            // Each collision starts another Blast, each with its own one-second delay.
            StartCoroutine("Blast");
    }



    // Update is called once per frame
    void Update()
    {

    }


    IEnumerator Blast()
    {
        yield return new WaitForSeconds(1);
        SoundManager.instance.playBombBlastSound();
        // Everything within Radius units of the bomb's centre is a candidate.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, Radius);
        transform.GetComponent<Animator>().SetBool("isBlast", true);

        foreach (Collider2D _enemy in colliders)
        {
             
            // Skips the bomb itself and anything lacking a Rigidbody2D or the IsDestroyeable tag;
            // destroyEnemy relies on that Rigidbody2D being present.
            if (_enemy.transform != transform && _enemy.rigidbody2D && _enemy.CompareTag("IsDestroyeable"))
            {
                Vector2 dir = transform.position - _enemy.transform.position;
                int  layerMask = 1 << LayerMask.NameToLayer("DestroyObjects");
                // dir runs from target to bomb, so casting along -dir goes from the bomb toward
                // the target; if the first DestroyObjects-layer object within 10 units is tagged
                // Wall, that target is spared.
                RaycastHit2D hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y), -dir,10, layerMask);
                if(hit){
                    if (hit.transform.CompareTag("Wall")){
                        continue;
                    }
                }
                
                // Targets are told apart by exact object name; each Enemy adds 100 to the score,
                // which displayLevelComplete divides by 100 for the kill count.
                if (_enemy.transform.name == "Enemy")
                {
                    _enemy.transform.GetComponent<Animator>().enabled = false;
                    ScoreManager.instance.score += 100;
                    ScoreManager.instance.DisplayScore();
                    SoundManager.instance.playEnemyBlastSound();
                    Shooter.instance.totalEnemies--; //Enemy count decreasd
                    
                    StopAllCoroutines();
                }
                if (_enemy.transform.name == "Civilian")
                {
                    _enemy.transform.GetComponent<Animator>().enabled = false;
                    SoundManager.instance.playCivillianBlastSound();
                    callShooter.totalCivilians = 0;

                }
                destroyEnemy(_enemy.gameObject);
            }
        }
    }


    public void destroyEnemy(GameObject enemy)
    {
        for (int i = 0; i < enemy.transform.childCount; i++)
        {
            objChild = enemy.transform.GetChild(i);
            //setting gravity for every child
            if (objChild.gameObject.GetComponent<Rigidbody2D>() == null)
            {
                // A child without physics gets a Rigidbody2D so it falls and can take the push
                // below.
                objChild.gameObject.AddComponent<Rigidbody2D>();
            }
            Vector2 direcToParentTrans = new Vector2(objChild.position.x, objChild.position.y) - new Vector2(transform.position.x, transform.position.y);
            // Force grows with distance from the bomb: with a Force of 2000, a child 0.5 units away
            // gets 1000, one at 1 unit gets 2000.
            objChild.GetComponent<Rigidbody2D>().AddForceAtPosition(direcToParentTrans * Force, new Vector2(enemy.transform.position.x, enemy.transform.position.y));
            //changing enemy collider to trigger
            if (objChild.GetComponent<Collider2D>())
                objChild.GetComponent<Collider2D>().isTrigger = true;
        }

        enemy.GetComponent<Collider2D>().isTrigger = true;
        Vector2 direcToParent = new Vector2(enemy.transform.position.x, enemy.transform.position.y) - new Vector2(transform.position.x, transform.position.y);
        // The push is the unnormalized bomb-to-target offset times Force: a target 1.5 units away
        // with Force 100 gets a force of 150, applied at its own position.
        enemy.GetComponent<Rigidbody2D>().AddForceAtPosition(direcToParent * Force, new Vector2(enemy.transform.position.x, enemy.transform.position.y));

    }
    public void destroyMe()
    {
        Destroy(transform.gameObject);
    }
}
