/*
 * Pairs an avatar sprite with a model prefab for one character.
 */
using UnityEngine;

namespace AddFriend
{
    [System.Serializable]
    public class CharacterData
    {
        public Sprite avatar;
        public GameObject model;
    }
}
