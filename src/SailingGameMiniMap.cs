/*
 * Draws a race mini map. CreateAvatars spawns one avatar per boat in evenly spaced rows inside
 * regionBoat. After that, each Update slides every avatar sideways according to its boat's world z
 * position relative to the leading boat. The boat list and the avatar list are matched by index,
 * so CreateAvatars has to run before Update can place anything; until then _boats is empty and
 * Update does nothing. StartGame hides the start line and its label.
 */
using System.Collections.Generic;
using UnityEngine;

public class SailingGameMiniMap : MonoBehaviour
{
    [SerializeField]
    private RectTransform regionBoat;

    [SerializeField]
    private SailingBoatAvt SailingBoatAvtPrefab;

    [SerializeField]
    private float minWidth = 100;

    [SerializeField]
    private GameObject lineStart;

    [SerializeField]
    private GameObject txtStart;

    private List<SailingBoatAvt> avatars = new List<SailingBoatAvt>();

    private List<SailingBoat> _boats = new List<SailingBoat>();
    private Vector3 _position;

    private float widthMiniMap;
    private float heightMiniMap;


    public void CreateAvatars(List<SailingBoat> boats)
    {
        _boats = boats;

        avatars.Clear();

        // The region size is read only once here, so if regionBoat is resized later the avatars
        // keep using the old size.
        widthMiniMap = regionBoat.rect.width;
        heightMiniMap = regionBoat.rect.height;

        // Rows split the height evenly and are centred on zero: with height 300 and 3 boats, delta
        // is 100, yCenter is 100, and the avatars sit at y 100, 0 and -100.
        float delta = heightMiniMap / boats.Count;
        float yCenter = (heightMiniMap / 2) - (delta/2);

        for (int i = 0; i < _boats.Count; i++)
        {
            avatars.Add(Instantiate(SailingBoatAvtPrefab, regionBoat.transform));
            avatars[i].Show(i);
            avatars[i].transform.localPosition = new Vector3(0, yCenter - (i * delta));
        }
     
    }

    // Update is called once per frame
    void Update()
    {
        UpdatePosition();
    }


    private void UpdatePosition()
    {
        float Min = 1000000000;
        float Max = -1000000000;

        for (int i = 0; i < _boats.Count; i++)
        {
            avatars[i].SetDistance(_boats[i].GetScore().ToString());
            if(Min > _boats[i].transform.position.z)
            {
                Min = _boats[i].transform.position.z;
            }

            if (Max < _boats[i].transform.position.z)
            {
                Max = _boats[i].transform.position.z;
            }
        }

        // The span used for scaling is never smaller than minWidth, so in a close race a few
        // metres of gap do not stretch the avatars across the whole map.
        float distance = minWidth;

        if (distance < Max - Min)
        {
            distance = Max - Min;
        }
            
        for (int i = 0; i < _boats.Count; i++)
        {
            _position = avatars[i].transform.localPosition;
            // The leading boat (z equal to Max) lands on the left edge at -width/2. With Max 50,
            // Min 10 and distance 100, a boat at z 10 lands at (0.4 - 0.5) * width = -0.1 * width.
            _position.x = ((Max - _boats[i].transform.position.z)/ distance - 0.5f) * widthMiniMap;

            if(_position.x < -widthMiniMap / 2)
            {
                _position.x = -widthMiniMap / 2;
            }

            if(_position.x > widthMiniMap / 2)
            {
                _position.x = widthMiniMap / 2;
            }
            avatars[i].transform.localPosition = _position;
        }
    }

    public void ShowMiniMap()
    {
        gameObject.SetActive(true);
    }

    public void HideMiniMap()
    {
        gameObject.SetActive(false);
    }

    public void StartGame()
    {
        lineStart.SetActive(false);
        txtStart.SetActive(false);
    }
}
