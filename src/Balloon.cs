/*
 * Balloon UI element for the math battle pop mode. It picks a random balloon sprite on start and
 * shows a label through setUp. destroyBalloon removes the object after 1.5 s and starts DelayTime,
 * which swaps in a random broken sprite after 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Balloon : MonoBehaviour
{
    //===================MATH BATTLE POP BALLOON====================================

    public static Balloon Instance;

    public List<Sprite> balloon;
    public Text balloonText;
    public List<Sprite> breakBallon;
    public GameObject bgText;
    public GameObject scaleBalloon;
    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.GetComponent<Image>().sprite = balloon[Random.Range(0, balloon.Count)];
    }

    public void destroyBalloon()
    {
        Destroy(this.gameObject, 1.5f);
        // The coroutine finishes about a second before the delayed Destroy, so the broken sprite
        // stays visible for roughly one second.
        StartCoroutine(DelayTime());
    }

    public void destroyBalloonFail()
    {
        Destroy(this.gameObject);
    }


    public void setUp(string text)
    {
        balloonText.text = text;
    }

    IEnumerator DelayTime()
    {
        yield return new WaitForSeconds(0.5f);
        bgText.SetActive(false);
        gameObject.GetComponent<Image>().sprite = breakBallon[Random.Range(0, breakBallon.Count)];
        
    }
}
