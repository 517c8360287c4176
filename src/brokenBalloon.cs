/*
 * At start the balloon image gets a random sprite from the list. When a 2D trigger tagged "arrow"
 * touches it, it spawns a broken-balloon object under the given parent and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class brokenBalloon : MonoBehaviour
{
    public List<Sprite> broken;
    public GameObject brokenPrefab;
    public GameObject brokenPut;
    GameObject obj;

    // Start is called before the first frame update
    void Start()
    {
        // Random.Range with int bounds excludes the upper bound, so the list must hold at least
        // one sprite.
        this.gameObject.GetComponent<Image>().sprite = broken[Random.Range(0,broken.Count)];
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        print("aaaa");
        if(collision.tag == "arrow")
        {
            obj = Instantiate(brokenPrefab);
            obj.transform.parent = brokenPut.transform;
            destroyBroken();
        }
    }
    public void destroyBroken()
    {
        Destroy(this.gameObject);
    }
}
