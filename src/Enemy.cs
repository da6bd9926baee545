/*
 * Drives the computer opponent toward the nearest neutral or player-owned character and checks win
 * or loss conditions along the way. Start begins a repeating call to MoveToChange, which waits
 * until GameManager.isGameStarted is set and then targets the result of FindClosestNeutral. That
 * search also compares tag counts against GameManager's static mode flags and counters, and calls
 * GameOver or Victory on the scene's GameManager.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Linq;

public class Enemy : MonoBehaviour
{
    private NavMeshAgent navAgent;
    private float speed = 5;
    public GameManager gameManager;
    private Rigidbody rigid;
    private bool isSpeedAssigned = false;


    // Start is called before the first frame update
    void Start()
    {
        navAgent = GetComponent<NavMeshAgent>();
        rigid = GetComponent<Rigidbody>();

        // Polling starts at once on a very short interval, but MoveToChange does nothing until the
        // match has started.
        InvokeRepeating("MoveToChange", 0, 0.009f);
    }

    void MoveToChange()
    {
        if (GameManager.isGameStarted == true)
        {
            // The speed is copied only on the first tick after the start, because HideInputPanel
            // sets GameManager.EnemySpeed from the slider at that moment.
            if (!isSpeedAssigned)
            {
                speed = GameManager.EnemySpeed;
                isSpeedAssigned = true;
            }
            GameObject target = FindClosestNeutral("Neutral", "NeutralToPlayer");
            if(target != null)
            {
                navAgent.speed = speed;
                navAgent.SetDestination(target.transform.position);
            }
        }
    }

    public GameObject FindClosestNeutral(string tagToFind1 ,string tagToFind2)
    {
        GameObject[] free = GameObject.FindGameObjectsWithTag(tagToFind1);
        GameObject[] greens = GameObject.FindGameObjectsWithTag(tagToFind2);
        // Both free neutrals and ones the player has converted are valid targets; Union merges
        // them without duplicates.
        GameObject[] targets = free.Union(greens).ToArray();


        if (GameManager.isSnakeMode && targets.Length == 0)
        {
            if (GameManager.totalAddedToEnemy > GameManager.totalAddedToPlayer)
            {
                gameManager.GameOver();
            }
            else
            {
                gameManager.Victory();
            }
        }

        // In free mode, having no free or green targets left means every neutral belongs to the
        // enemy, so the player loses.
        if (targets.Length == 0 && !GameManager.isTimeMode && !GameManager.isSnakeMode)
        {
            CancelInvoke();
            gameManager.GameOver();
        }

        else if (greens.Length == gameManager.totalSpawns && !GameManager.isTimeMode && !GameManager.isSnakeMode)
        {
            // This is reached when every spawned neutral carries the player tag, for example 5
            // greens with totalSpawns at 5.
            CancelInvoke();
            gameManager.Victory();
        }


        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        foreach (GameObject go in targets)
        {
            Vector3 diff = go.transform.position - position;
            // Squared distance keeps the same ordering as real distance without a square root;
            // with no targets, closest stays null.
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }
}
