/// <summary>
/// Marks a room as having no status, playing, or waiting.
/// </summary>
public enum RoomStatus
{
	None,
	Playing,
	Waiting
}
