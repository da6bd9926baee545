/*
 * Moves a wandering character that either side converts by touching it. Awake caches both
 * animators, the spawn points and the map marker, with the agent disabled. Start then sends the
 * character to a random spawn point, and Update picks a new one on arrival. Collisions swap the
 * tag to "NeutralToPlayer" or "NeutralToEnemy", which Enemy and GameManager count, and recolor the
 * body and marker. In snake mode the character is instead consumed and the toucher grows.
 */
using UnityEngine;
using UnityEngine.AI;

public class Neutral : MonoBehaviour
{
    public Sprite[] MapMarkerSprites;

    public Animator PlayerAnim, EnemyAnim;
    public GameObject body;
    Rigidbody rigid;
    NavMeshAgent navAgent;
    public GameObject[] targets;

    private float dist;
    private MapMarker marker;

    private void Awake()
    {
        marker = GetComponent<MapMarker>();
        // The sprite index is 0 for unclaimed, 1 for player-owned and 2 for enemy-owned.
        marker.markerSprite = MapMarkerSprites[0];

        // This needs scene objects named "Player" and "Enemy" whose first child has an Animator;
        // otherwise Find returns null and this line throws.
        PlayerAnim = GameObject.Find("Player").transform.GetChild(0).GetComponent<Animator>();
        EnemyAnim = GameObject.Find("Enemy").transform.GetChild(0).GetComponent<Animator>();
        targets = GameObject.FindGameObjectsWithTag("SpawnPosition");
        navAgent = GetComponent<NavMeshAgent>();
        // The agent stays off until Start, so it is only enabled after GameManager has moved the
        // instance to its spawn point.
        navAgent.enabled = false;


    }

    void Start()
    {
        navAgent.enabled = true;
        navAgent.SetDestination(targets[Random.Range(0, targets.Length)].transform.position);

        Time.timeScale = 1;
        rigid = GetComponent<Rigidbody>();

    }

    void Update()
    {
        // A new random spawn point is chosen once the current path is complete and fewer than 2
        // units remain.
        if (dist != Mathf.Infinity && navAgent.pathStatus == NavMeshPathStatus.PathComplete && navAgent.remainingDistance < 2f)
        {
            navAgent.SetDestination(targets[Random.Range(0, targets.Length)].transform.position);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Boundry")
        {

            transform.Rotate(0, 180, 0);
        }

        // The tag check stops an already-owned character from replaying the animation or counting
        // twice, while enemy-owned ones can still be taken.
        if (collision.gameObject.tag == "Player" && tag != "NeutralToPlayer")
        {
            marker.markerSprite = MapMarkerSprites[1];
            PlayerAnim.SetTrigger("isConvert");
            if (GameManager.isSnakeMode)
            {
                GameManager.totalAddedToPlayer++;
                // Each capture adds 0.1 to every scale axis of the toucher and raises it by 0.1.
                collision.gameObject.transform.localScale += new Vector3(0.1f, 0.1f, 0.1f);
                collision.gameObject.transform.position += new Vector3(0, 0.1f, 0); 
                // Destroy takes effect at the end of the frame, so the recolor and retag below
                // still run on this object.
                Destroy(this.gameObject);
            }

            body.GetComponent<SkinnedMeshRenderer>().material.color = Color.green;
            tag = "NeutralToPlayer";
        }

        else if(collision.gameObject.tag == "Enemy" && tag != "NeutralToEnemy")
        {
            marker.markerSprite = MapMarkerSprites[2];
            EnemyAnim.SetTrigger("isConvert");
            if (GameManager.isSnakeMode)
            {
                GameManager.totalAddedToEnemy++;
                collision.gameObject.transform.localScale += new Vector3(0.1f, 0.1f, 0.1f);
                collision.gameObject.transform.position += new Vector3(0, 0.1f, 0);
                Destroy(this.gameObject);
            }
            body.GetComponent<SkinnedMeshRenderer>().material.color = Color.red;
            tag = "NeutralToEnemy";
            
        }
    }


    /// <summary>
    /// While contact continues, ownership is reasserted without the animation or counters, so the
    /// last side touching keeps the character.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            marker.markerSprite = MapMarkerSprites[1];
            body.GetComponent<SkinnedMeshRenderer>().material.color = Color.green;
            tag = "NeutralToPlayer";
        }

        else if(collision.gameObject.tag == "Enemy")
        {
            marker.markerSprite = MapMarkerSprites[2];
            body.GetComponent<SkinnedMeshRenderer>().material.color = Color.red;
            tag = "NeutralToEnemy";
        }
    }
}
