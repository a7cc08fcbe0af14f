using UnityEngine;

/// <summary>
/// Walks along its own local back axis, so spawn rotation sets the path.
/// </summary>
public class ChikenMovement : MonoBehaviour
{
    
    public float velocidad = 5f;

    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        transform.Translate(Vector3.back * velocidad * Time.deltaTime, Space.Self);   
    }
}
