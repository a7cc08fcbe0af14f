/*
 * Every two seconds from start, spawns a tomato at a random offset within plus or minus rangeX and
 * rangeZ of the spawner, keeping its height.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject tomatoes;
    public float rangeX = 10.0f;
    public float rangeZ = 10.0f;
    public Transform spawnpoint;
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("SpawnTomatoes", 0, 2); 
    }

    void SpawnTomatoes() 
    {

        Vector3 randomPos = new Vector3(Random.Range(-rangeX, rangeX), 0, Random.Range(-rangeZ, rangeZ));
        Instantiate(tomatoes, transform.position + randomPos, Quaternion.identity);

    }


}
