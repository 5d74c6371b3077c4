/*
 * Runs a NavMeshAgent enemy through three states: patrolling between random waypoints tagged
 * Waypoint, chasing a Player-tagged object, and standing still to investigate. A coroutine started
 * in Start calls the current state's handler once per frame while alive is true. The trigger
 * callbacks switch states from outside that loop. Entering the trigger with the player starts an
 * investigation, and any sight ray that hits the player while a collider stays inside starts a
 * chase. An investigation ends in patrol after investigateWait seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class EnemyAI2 : MonoBehaviour
{
    public NavMeshAgent agent;
    public enum State{PATROL, CHASE, INVESTIGATE};
    public State state;
    bool alive;
    public GameObject[] waypoints;
    int waypointInd;
    public GameObject target;
    public float patrolSpeed = 0.2f;
    public float chaseSpeed = 0.3f;
    float timer = 0f;
    public float investigateWait = 3f;
    float stayTimer = 0f;
    public float sightDist = 10f;
    Vector3 investigateSpot;
    public float heightMultiplier;
    public CharacterController cc;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        cc = GetComponent<CharacterController>();

        agent.updatePosition = true;
        // Turning is done by the LookAt calls in Chase and Investigate, not by the agent.
        agent.updateRotation = false;
        waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
        waypointInd = Random.Range(0,waypoints.Length);
        state = State.PATROL;
        alive = true;
        heightMultiplier = 1.36f;

        StartCoroutine("FSM");
        
    }
    IEnumerator FSM()
    {
        while(alive)
        {
            switch(state)
            {
                case State.PATROL:
                Patrol();
                break;
                case State.CHASE:
                Chase();
                break;
                case State.INVESTIGATE:
                Investigate();
                break;
            }
            // Yielding null resumes the loop on the next frame, so exactly one state handler runs
            // per frame.
            yield return null;
        }
    }
    void Patrol()
    {
        agent.speed = patrolSpeed;
        // Enemy switches waypoints
        if(Vector3.Distance(this.transform.position, waypoints[waypointInd].transform.position) >= 2)
        {
            agent.SetDestination(waypoints[waypointInd].transform.position);
        }
        else if (Vector3.Distance(this.transform.position, waypoints[waypointInd].transform.position) <= 2)
        {
            // Within 2 units a new random index is drawn, and it may repeat the current one. If it
            // does, another index is drawn on the next frame.
            waypointInd = Random.Range(0,waypoints.Length);
        }
        else
        {

        }
    }
    void Chase()
    {
        RaycastHit hit1;
        // The ray starts heightMultiplier units above the pivot, points along the facing and
        // reaches sightDist. A Player hit refreshes target, and any other hit switches to
        // INVESTIGATE. A miss keeps the previous target.
        if (Physics.Raycast(this.transform.position+Vector3.up*heightMultiplier, transform.forward, out hit1,sightDist))
        {
            Debug.Log(hit1.collider.gameObject.tag);
            if(hit1.collider.gameObject.tag == "Player")
            {
                target = hit1.collider.gameObject;
            }
            else
            {
                state = State.INVESTIGATE;
            }
        }
        agent.speed = chaseSpeed;
        this.transform.LookAt(target.transform.position);
        agent.SetDestination(target.transform.position);
    }
    void Investigate()
    {

        // timer only grows in this state and is reset on leaving it, so with the default
        // investigateWait of 3 the enemy pauses about 3 seconds.
        timer+= Time.deltaTime;

        // These scene-view rays match the three sight rays cast in OnTriggerStay.
        Debug.DrawRay(this.transform.position+Vector3.up*heightMultiplier, transform.forward*sightDist,Color.green);
        Debug.DrawRay(this.transform.position+Vector3.up*heightMultiplier, (transform.forward+transform.right).normalized*sightDist,Color.green);
        Debug.DrawRay(this.transform.position+Vector3.up*heightMultiplier, (transform.forward-transform.right).normalized*sightDist,Color.green);

        // Stay in place
        agent.SetDestination(this.transform.position);
        // Faces the spot recorded when the player entered the trigger. That spot is not updated
        // during the investigation.
        this.transform.LookAt(investigateSpot);
        
        // Waits for a few seconds before enemy resumes patrol
        if(timer >= investigateWait)
        {
            state = State.PATROL;
            timer = 0;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        stayTimer+= Time.deltaTime;
        if(other.tag == "Player")
        {
            state = State.INVESTIGATE;
            investigateSpot = other.gameObject.transform.position;
        }
    }
    void OnTriggerStay(Collider other)
    {


        // Raycasts for player and starts chasing in the player is close
        RaycastHit hit;
        // Three rays are cast, one straight ahead and one 45 degrees to each side (forward plus or
        // minus right, normalized), each reaching sightDist. Any Player hit sets CHASE. A later
        // ray's hit overwrites the target from an earlier one.
        if (Physics.Raycast(this.transform.position+Vector3.up*heightMultiplier, transform.forward, out hit,sightDist))
        {
            if(hit.collider.gameObject.tag == "Player")
            {
                state = State.CHASE;
                target = hit.collider.gameObject;
            }
        }
        if (Physics.Raycast(this.transform.position+Vector3.up*heightMultiplier, (transform.forward+transform.right).normalized, out hit,sightDist))
        {
            if(hit.collider.gameObject.tag == "Player")
            {
                state = State.CHASE;
                target = hit.collider.gameObject;
            }
        }
        if (Physics.Raycast(this.transform.position+Vector3.up*heightMultiplier, (transform.forward-transform.right).normalized, out hit,sightDist))
        {
            if(hit.collider.gameObject.tag == "Player")
            {
                state = State.CHASE;
                target = hit.collider.gameObject;
            }
        }



    }
}
