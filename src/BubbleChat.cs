/*
 * Shows a speech bubble: Create sets the text, places the bubble over the object named NPC_Teacher
 * and destroys it after timeDestroy seconds.
 */
using UnityEngine;
using TMPro;

public class BubbleChat : MonoBehaviour
{
    [SerializeField] private TMP_Text Description;
    [SerializeField] private SpriteRenderer Background;

    [SerializeField] private float TimeDelay = 10f;

    public void Create(string text, float timeDestroy)
    {
        Setup(text);
        // Places the bubble 2.52 units above the teacher's local position.
        transform.localPosition = GameObject.Find("NPC_Teacher").transform.localPosition  + new Vector3(0, 2.52f, -1);

        Destroy(gameObject, timeDestroy);
    }

    private void Setup(string _text)
    {
        Description.SetText(_text, true);

        Description.ForceMeshUpdate();
    }
}
