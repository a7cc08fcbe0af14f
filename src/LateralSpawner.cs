/*
 * Every second from start, spawns a tomato at a random z on the spawner's own x and y, turns it
 * 180 degrees about y and launches it with a random impulse along the spawner's up.
 */
using UnityEngine;

public class LateralSpawner : MonoBehaviour
{
    public GameObject tomatoes;
    public float minStrenght = 2;
    public float maxStrenght = 7;
    public float minZ = -10;
    public float maxZ = 10;

    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("SpawnTomatoes", 0, 1);
    }

    void SpawnTomatoes()
    {
        Vector3 direction = transform.up;
        float strenght = Random.Range(minStrenght, maxStrenght);
        float z = Random.Range(minZ, maxZ);
        Vector3 pos = new Vector3(transform.position.x, transform.position.y, z);
        GameObject tomato = Instantiate(tomatoes, pos, Quaternion.identity);
        tomato.transform.Rotate(Vector3.up, 180);
        // The prefab needs a Rigidbody for GetComponent to find.
        tomato.GetComponent<Rigidbody>().AddForce(direction * strenght, ForceMode.Impulse);
    }
}
