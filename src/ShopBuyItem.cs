/// <summary>
/// Serializable purchase entry naming a marketplace item and the quantity to buy.
/// </summary>
[System.Serializable]
public class ShopBuyItem
{
    public string marketPlaceItemId;
    public int amount;
}
