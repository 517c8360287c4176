/*
 * Numbers the friend screen tabs from 0: friends, requests, received, find.
 */
using UnityEngine;
using UnityEngine.UI;

public enum FriendTab: int
{
    MyFriend, MyRequest, MyReceive, Find
}
