/*
 * Each physics step sets the velocity straight toward the House at a fixed speed; a trigger
 * contact with anything not tagged deadly destroys the object 0.02 seconds later.
 */
using UnityEngine;

public class homing : MonoBehaviour
{
    [SerializeField] public GameObject target;
    private Rigidbody rb;
    [SerializeField] public float speed = 5f;
    [SerializeField] public float rotatingspeed = 200f;

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("home");
        rb = GetComponent<Rigidbody>();

    }

    void FixedUpdate()
    {
        Vector3 direction = (House.instance.transform.position - transform.position).normalized;
        rb.velocity = direction * speed;
    }


    protected void OnTriggerEnter(Collider other)
    {
        if (other.tag != "deadly")
        {
            Destroy(gameObject,0.02f);

        }
    }
}
