/*
 * Attaches to an object, but its Start and Update hooks run no code.
 */
using UnityEngine;

public class ArenaVoiceManager : MonoBehaviour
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
