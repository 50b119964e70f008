using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    // Initializes fields to be set in inspector
    public List<GameObject> spawnableObjects;
    public Vector2 spawnLocation;
    public float spawnLocationVariance;
    public Vector2 spawnedObjectForceDirection;
    public float forceDirectionVariance;
    public float forcePower;
    public float torqueVariance;
    public float spawnRate;
    public float spawnRateVariance;
    public ScoreHandler scoreHandler;

    // Starts the coroutine, object spawning, on Start
    void Start()
    {
        StartCoroutine(ObjectSpawning());
    }

    // Update is called once per frame
    void Update()
    {
        if (scoreHandler)
        {
            // Fewer seconds between throws as the score rises: score 0 gives 15 and score 14 gives
            // 1, while higher scores go below 1 and are held up by the clamp below.
            spawnRate = 15 - scoreHandler.score;
        }
    }

    // A custom coroutine that spawns an object from a list of spawn-able objects, at a certain rate, with a certain speed and torque
    IEnumerator ObjectSpawning()
    {
        // Wait 3 seconds before spawning the first object so the player can orient
        yield return new WaitForSeconds(3);

        while (true)
        {
            // Choose random object from list of spawnable objects
            int spawnableIndex = Random.Range(0, spawnableObjects.Count);

            // Choose a random spawn side relative to this transform, then add a variance to the spawn location
            Vector2 spawnSide = (Vector2)transform.position + (Random.Range(0f, 1f) > .5f ? new Vector2(spawnLocation.x, spawnLocation.y) : new Vector2(-spawnLocation.x, spawnLocation.y));
            spawnSide += new Vector2(Random.Range(-spawnLocationVariance, spawnLocationVariance), Random.Range(-spawnLocationVariance, spawnLocationVariance));

            // Choose force direction based on this transform compared to the spawn side, then add a variance to the direction
            Vector2 spawnForce = (spawnSide.x < transform.position.x ? spawnedObjectForceDirection : new Vector2(-spawnedObjectForceDirection.x, spawnedObjectForceDirection.y));
            spawnForce += new Vector2(Random.Range(-forceDirectionVariance, forceDirectionVariance), Random.Range(-forceDirectionVariance, forceDirectionVariance));

            // Spawn the specified object, then add a velocity, and then add an angular velocity
            GameObject instance = Instantiate(spawnableObjects[spawnableIndex], spawnSide, Quaternion.identity);
            instance.GetComponent<Rigidbody2D>().velocity = spawnForce * forcePower;
            instance.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-torqueVariance, torqueVariance));

            // Wait time based on specified rate with variance added
            float waitTime = Mathf.Clamp(spawnRate + Random.Range(-spawnRateVariance, spawnRateVariance), 1, 30);
            // WaitForSeconds uses scaled time, so no objects are thrown while the game is paused.
            yield return new WaitForSeconds(waitTime);
        }
    }
}
