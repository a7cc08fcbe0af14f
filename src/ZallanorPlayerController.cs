/*
 * Moves a player on the x-z plane within plus or minus 10 and holds a health meter from 0 to
 * maxHealth that drains over scaled time, rises 35 per "tomato" hit and falls 150 per "chiken"
 * hit, each change pushed to the HealthBar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZallanorPlayerController : MonoBehaviour
{
    public float speed = 1.0f;
    public float maxHealth = 1000.0f;
    public float currentHealth;
    public HealthBar healthBar;

    // Start is called before the first frame update
    void Start()
    {
        // Starts at 500, so with no catches the drain of 6 per second empties it in about 83
        // seconds.
        currentHealth = 500;
        healthBar.SetMaxHealth(maxHealth);
       
    }

    // Update is called once per frame
    void Update()
    {
        // Drains 6 per second of scaled time, 0.1 a frame at 60 fps.
        TakeDamage(6f * Time.deltaTime);

        // Clamping comes before movement, so a step past a bound this frame is pulled back on the
        // next frame.
        LimitMovement();

        Movement();
    }

    public void TakeDamage(float damage)
    {
        // The clamp keeps the meter in range: 100 minus 150 gives 0, not -50.
        currentHealth = Mathf.Clamp(currentHealth - damage, 0, maxHealth);
        healthBar.SetHealth(currentHealth);

    }



    public void Laugh(float fun)
    {
        // For example 990 plus 35 is clamped to 1000.
        currentHealth = Mathf.Clamp(currentHealth + fun, 0, maxHealth);
        healthBar.SetHealth(currentHealth);
        

    }

    public void LimitMovement()
    {
        if (transform.position.x > 10)
        {
            transform.position = new Vector3(10, transform.position.y, transform.position.z);
        }

        if (transform.position.x < -10)
        {
            transform.position = new Vector3(-10, transform.position.y, transform.position.z);
        }

        if (transform.position.z > 10)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 10);
        }

        if (transform.position.z < -10)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, -10);
        }
    }

    public void Movement()
    {
        float xMov = Input.GetAxis("Horizontal");
        float zMov = Input.GetAxis("Vertical");

        // Axes are used as they are, unlike PlayerController which negates them; Translate moves
        // in local space.
        Vector3 directionM = new Vector3(xMov, 0, zMov);
        transform.Translate(directionM * speed * Time.deltaTime);
    }



    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("tomato"))
        {
            Object.Destroy(collision.gameObject);
            Laugh(35);
        }

        if (collision.gameObject.CompareTag("chiken"))
        {
            Object.Destroy(collision.gameObject);
            TakeDamage(150);
        }
    }

    
}
