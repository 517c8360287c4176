/*
 * Holds sprite collections assigned in the inspector on a MonoBehaviour, and exposes three of them
 * through read-only properties. Each ImageItem or IconTiers entry wraps its own sprite list, so
 * reaching one sprite takes two indexes: first the entry, then the sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public class ListImage : MonoBehaviour
    {
        [SerializeField] private List<ImageItem> imgShopItems;
        [SerializeField] private List<ImageItem> imgTicketItems;

        [Header("Icon")]
        [SerializeField] private List<IconTiers> imgIconClothesTypes;

        [Header("Avatar")]
        [SerializeField] private List<Sprite> imgAvatars;

        public List<ImageItem> ImgShopItems => imgShopItems;
        public List<IconTiers> ImgIcoClothesTypes => imgIconClothesTypes;
        public List<Sprite> ImgAvatars => imgAvatars;
    }

    [Serializable]
    public class ImageItem
    {
        public List<Sprite> img;
    }

    [Serializable]
    public class IconTiers
    {
        public List<Sprite> iconTiers;
    }
}
