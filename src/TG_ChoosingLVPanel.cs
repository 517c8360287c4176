/*
 * A Unity component whose Start and Update methods are both empty, so it does nothing.
 */
using UnityEngine;

public class TG_ChoosingLVPanel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
