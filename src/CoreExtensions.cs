/*
 * Vector3 extensions that offset a position by a random amount within symmetric per-axis bounds.
 */
using UnityEngine;

public static class CoreExtensions
{
    /// <summary>
    /// Each axis gets an offset in [-|b|, |b|], so the sign of a bound is ignored; bounds (1, 0,
    /// -2) give x in [-1, 1], y unchanged and z in [-2, 2].
    /// </summary>
    public static Vector3 RandomVector(this Vector3 vec, Vector3 valueRandom)
    {
        Vector3 vecRandom = new Vector3();
        vecRandom.x = Random.Range(- Mathf.Abs(valueRandom.x), Mathf.Abs(valueRandom.x));
        vecRandom.y = Random.Range(- Mathf.Abs(valueRandom.y), Mathf.Abs(valueRandom.y));
        vecRandom.z = Random.Range(- Mathf.Abs(valueRandom.z), Mathf.Abs(valueRandom.z));
        vecRandom += vec;
        return vecRandom;
    }
    
    /// <summary>
    /// Same as RandomVector, but the y offset stays 0, so the result keeps vec.y.
    /// </summary>
    public static Vector3 RandomVectorXZ(this Vector3 vec, Vector3 valueRandom)
    {
        Vector3 vecRandom = new Vector3();
        vecRandom.x = Random.Range(- Mathf.Abs(valueRandom.x), Mathf.Abs(valueRandom.x));
        vecRandom.z = Random.Range(- Mathf.Abs(valueRandom.z), Mathf.Abs(valueRandom.z));
        vecRandom += vec;
        return vecRandom;
    }
}
