using UnityEngine;

public class EnemyController : MonoBehaviour
{
    Rigidbody2D rb2d;
    public float speed = 4f;
    // Start is called before the first frame update
    void Start()
    {

        rb2d = GetComponent<Rigidbody2D>();
        // Velocity is set only once. The object is destroyed when no camera renders it.
        rb2d.velocity = Vector2.left * speed;

    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

}
