/*
 * Names notice states for friend search, including one that hides all.
 */
namespace AddFriend
{
    public enum NOTIFY_MODE: int 
    {
        SHORT_SEARCH_CHAR, NOT_SEARCH_RESULT, TUTORIAL, SWITCH_SEARCH_TAB, HIDE_ALL
    }
}
