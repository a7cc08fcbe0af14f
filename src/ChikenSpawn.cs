using UnityEngine;

public class ChikenSpawn : MonoBehaviour
{
    public GameObject chiken;
    public float minX = -10;
    public float maxX = 10;

    
    // Start is called before the first frame update
    private void Start()
    {
         // The first chicken appears at once, then one every 7 seconds of scaled time, so spawning
         // halts while timeScale is 0.
         InvokeRepeating("SpawnChikens", 0, 7);
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
    private void SpawnChikens()
    {
        float x = Random.Range(minX, maxX);
        Vector3 pos = new Vector3(x, transform.position.y, transform.position.z);
        Instantiate(chiken, pos, Quaternion.identity);
    }
}
