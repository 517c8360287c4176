/*
 * On start, schedules its own destruction after DelayTime seconds. It then shifts its local
 * position by Offset plus a random jitter of up to ±RandomizeIndensity on each axis.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour
{
    public float DelayTime=3;
    //Controls the position of the floating text
    public Vector3 Offset = new Vector3(0, 2, 0);
    //Add some more random aspects
    public Vector3 RandomizeIndensity = new Vector3(0.5f, 0, 0);

    void Start()
    {
        // Destroy only schedules the removal, so the position changes below still take effect for
        // the object's lifetime.
        Destroy(gameObject, DelayTime);
        //Starting position
        transform.localPosition += Offset;
        //Adding random parameter
        transform.localPosition += new Vector3(Random.Range(-RandomizeIndensity.x, RandomizeIndensity.x), Random.Range(-RandomizeIndensity.y, RandomizeIndensity.y), Random.Range(-RandomizeIndensity.z, RandomizeIndensity.z));
    }
}
