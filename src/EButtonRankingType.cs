/// <summary>
/// Classifies ranking buttons as Sort, Type or Child.
/// </summary>
public enum EButtonRankingType
{
	Sort,
	Type,
	Child
}
