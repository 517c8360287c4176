/*
 * Keeps a list of ImageArchivement entries assigned in the inspector, where each entry wraps its
 * own list of sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    public class ListImgArchivement : MonoBehaviour
    {

        [Header("Icon")]
        [SerializeField] private List<ImageArchivement> imgShopItems;
        
    }
    [Serializable]
    public class ImageArchivement
    {
        public List<Sprite> img;
    }
    
}
