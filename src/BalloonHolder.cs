/*
 * Gives each sub-balloon a random avatar sprite at start and hides the balloons whose indexes have
 * been answered. LoadRandomBalloon runs a partial Fisher–Yates shuffle over sprAvatars, so a
 * sprite repeats only after every sprite has been handed out once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BalloonHolder : MonoBehaviour
{
    [SerializeField]
    private List<SubBalloon> subBalloons;
    [SerializeField]
    private List<Sprite> sprAvatars;
    
    private List<Sprite> _sprites;

    private void Start()
    {
        this._sprites = this.sprAvatars;
        LoadRandomBalloon();
    }

    private void LoadRandomBalloon()
    {
        if (subBalloons == null)
        {
            return;
        }
        int remainingKeys = 0;
        foreach (SubBalloon subBalloon in this.subBalloons)
        {
            // When the pool is used up it restarts with the whole list; with 3 sprites and 5
            // balloons, the first 3 balloons get distinct sprites and the last 2 are drawn again
            // from all 3.
            if (remainingKeys == 0)
            {
                remainingKeys = this.sprAvatars.Count;
            }
            int randIndex = Random.Range(0, remainingKeys);

            subBalloon.BalloonAvatar.sprite = this.sprAvatars[randIndex];
            // Swapping the picked sprite to the end of the live range keeps it out of later picks
            // until the pool restarts; this reorders the serialized list itself.
            this.sprAvatars[randIndex] = this.sprAvatars[remainingKeys - 1];
            this.sprAvatars[remainingKeys - 1] = subBalloon.BalloonAvatar.sprite;

            remainingKeys--;
        }
    }

    public SubBalloon GetSubBalloon(int index)
    {
        return subBalloons[index];
    }

    public int GetCountSubBalloon()
    {
        return this.subBalloons.Count;
    }

    public void UpdateCurrentNumberBalloon(List<int> listIdAnswered)
    {
        
        foreach(int id in listIdAnswered)
        {
            // Each id is used directly as a list index, so an id outside 0..Count-1 throws.
            this.subBalloons[id].gameObject.SetActive(false);
        }  
    }
}
