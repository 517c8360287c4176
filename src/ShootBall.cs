using UnityEngine;

public class ShootBall : MonoBehaviour
{
    [SerializeField] Transform ball;
    public float BallSpeed = 3f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay(Collider collider)
    {
        if(collider.tag == "Ball")
        {
            ball.GetComponent<Rigidbody>().AddForce(transform.position.x  * BallSpeed, 0, 0);
        }
    }
}
