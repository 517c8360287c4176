using UnityEngine;

public class HoldBall : MonoBehaviour
{
    Vector3 currentPosition;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Ball")
        {
            currentPosition = transform.position;
            other.transform.position = currentPosition;
        }
        
    }
}
