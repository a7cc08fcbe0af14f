using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player that fills the meter: it starts at 650 of 1000 and drains while time runs.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float velocidad = 1.0f;
    public float maxHealth = 1000.0f;
    public float currentHealth;

    public HealthBar healthBar;
    public Transform floor;
    public float limitX = 6.0f;
    /// <summary>
    /// Z bounds are asymmetric: z is held between -limitZfront and limitZback, -6 to 9.5 by
    /// default.
    /// </summary>
    public float limitZfront = 6.0f;
    public float limitZback = 9.5f;

    [Header("Tomato Squish")]
    public GameObject tomatoSquish;
    public AudioSource tomatoSound;


    // Start is called before the first frame update
    void Start()
    {
        currentHealth = 650;
        healthBar.SetMaxHealth(maxHealth);
    }

    // Update is called once per frame
    void Update()
    {
        LimitMovement();

        Movement();

        // Drains 9 per second of scaled time, 0.15 a frame at 60 fps, so from 650 with no catches
        // the meter empties in about 72 seconds; nothing drains while timeScale is 0.
        TakeDamage(9f * Time.deltaTime);

    }

    

    public void TakeDamage(float damage)
    {
        currentHealth = Mathf.Clamp(currentHealth - damage, 0, maxHealth);
        healthBar.SetHealth(currentHealth);

    }

    public void Laugh(float fun)
    {
        currentHealth = Mathf.Clamp(currentHealth + fun, 0, maxHealth);
        healthBar.SetHealth(currentHealth);


    }

    public void LimitMovement()
    {
        if (transform.position.x > limitX)
        {
            transform.position = new Vector3(limitX, transform.position.y, transform.position.z);
        }

        if (transform.position.x < -limitX)
        {
            transform.position = new Vector3(-limitX, transform.position.y, transform.position.z);
        }

        if (transform.position.z > limitZback)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, limitZback);
        }

        if (transform.position.z < -limitZfront)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, -limitZfront);
        }
    }

    public void Movement()
    {
        float xMov = Input.GetAxis("Horizontal");
        float zMov = Input.GetAxis("Vertical");

        // Both axes are negated, so pressing right moves toward negative local X.
        Vector3 directionM = new Vector3(-xMov, 0, -zMov);
        transform.Translate(directionM * velocidad * Time.deltaTime);
    }



    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("tomato"))
        {
            Vector3 tomatoPos = collision.gameObject.transform.position;
            // The splat sits at the tomato's X and Z on the floor surface, raised 0.02 so it does
            // not overlap the floor plane.
            Vector3 squishPos = new Vector3(tomatoPos.x, floor.transform.position.y + 0.02f, tomatoPos.z);
            Object.Destroy(collision.gameObject);
            Instantiate(tomatoSquish, squishPos, Quaternion.identity);
            tomatoSound.Play();
            Laugh(35);
        }

        if (collision.gameObject.CompareTag("chiken"))
        {
            Object.Destroy(collision.gameObject);
            TakeDamage(150);
        }
    }


}
