/*
 * Plain data for one chat scroller row: the cell's kind, the received message, its size and its
 * text.
 */
using Brirovel.Common.DTO;
using EnhancedUI.EnhancedScroller;

public class UIChatItemData
{
    public enum CellType
    {
        Spacer,
        MyText,
        OtherText
    }

    /// <summary>
    /// MyText makes UIChatCellView build an empty local avatar; the other kinds use the sender's
    /// fittings from userData.
    /// </summary>
    public CellType cellType;
    public ChatReceiveDTO userData { get; set; }
    public float cellSize;
    public string content;
}
