/*
 * Exposes a list of ImageFrames entries, assigned in the inspector, read-only through ImgFrames,
 * and each entry wraps a separate sprite list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    public class ListImgFrame : MonoBehaviour
    {
        
        public List<ImageFrames> ImgFrames => imageFrames;
        [Header("Icon")]
        [SerializeField] private List<ImageFrames> imageFrames;
       
    }
    [Serializable]
    public class ImageFrames
    {
        public List<Sprite> img;
    }
    
}
