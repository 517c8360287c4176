using UnityEngine;

public class Arrow : MonoBehaviour
{
    public Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void arrowSuccess()
    {
        animator.SetBool("arrowSuccess", true);
    }

    public void arrowFail()
    {
        animator.SetBool("arrowFail", true);
    }



    public void destroyArrow()
    {
        Destroy(this.gameObject, 3f);
    }
}
