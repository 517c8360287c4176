/*
 * Spawns the racing boats side by side across a river 90 units wide, gives each one its index and
 * slot count, and keeps them in Boats.
 */
using System.Collections.Generic;
using UnityEngine;

public class SailingCreateBoat : MonoBehaviour
{
    [SerializeField]
    private SailingBoat boatPrefab;

    private float _widthRiver = 90f;
    private float _deltaRange = 4;
    private int _maxNumberBoat = 6;
    
    private List<SailingBoat> _boats = new List<SailingBoat>();
    public List<SailingBoat> Boats => _boats;

    private void OnEnable()
    {
        _boats.Clear();
    }

    public void CreateBoats(int numberBoat, int numberSlot)
    {
        _boats.Clear();
        ClearBoats();
        
        // Input outside 1 to 4 boats or 3 to 6 slots leaves no boats, because the old ones were
        // already cleared.
        if(numberBoat <= 0 || numberBoat > 4 || numberSlot < 3 || numberSlot > 6)
            return;
        
        // With 4 boats each lane is 22.5 wide and the first boat sits at 33.75, so x runs 33.75,
        // 11.25, -11.25, -33.75; z is (6 - slots) * 4, which gives 12 for 3 slots.
        float widthRange = _widthRiver / numberBoat;
        float minPos = _widthRiver/2 - widthRange/2;
        
        for (int i = 0; i < numberBoat; i++)
        {
            SailingBoat boat = Instantiate(boatPrefab, transform);
            boat.transform.localPosition = new Vector3(minPos - i * widthRange, 0, (_maxNumberBoat - numberSlot) * _deltaRange);
            boat.Setup(i, numberSlot);
            _boats.Add(boat);
        }
    }

    private void ClearBoats()
    {
        foreach (Transform child in gameObject.transform)
        {
            Destroy(child.gameObject);
        }
    }
}
