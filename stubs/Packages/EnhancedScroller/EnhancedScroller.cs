// Stand-in for EnhancedScroller's EnhancedScroller (asset not available here); it shows every cell, no virtualization.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

    public class EnhancedScroller : MonoBehaviour
    {
        public enum ScrollDirectionEnum
        {
            Vertical,
            Horizontal
        }

        public ScrollDirectionEnum scrollDirection;
        /// <summary>
        /// Stored but never read here, so the scroller never snaps to cells, unlike
        /// EnhancedScroller.
        /// </summary>
        public bool snapping;
        public float _scrollPosition;

        private readonly List<EnhancedScrollerCellView> _activeCells = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> _recycled = new List<EnhancedScrollerCellView>();
        private readonly List<float> _cellEnds = new List<float>();
        private ScrollRect _scrollRect;

        public IEnhancedScrollerDelegate Delegate { get; set; }

        public ScrollerScrolledDelegate scrollerScrolled { get; set; }

        /// <summary>
        /// A plain stored value here, unlike EnhancedScroller, where it reads and writes the
        /// ScrollRect's velocity along the scroll direction.
        /// </summary>
        public float LinearVelocity { get; set; }

        public int NumberOfCells => Delegate != null ? Delegate.GetNumberOfCells(this) : 0;

        public ScrollRect ScrollRect
        {
            get
            {
                if (_scrollRect == null)
                {
                    _scrollRect = GetComponent<ScrollRect>();
                    if (_scrollRect == null)
                    {
                        _scrollRect = gameObject.AddComponent<ScrollRect>();
                    }
                }
                return _scrollRect;
            }
        }

        public float ScrollPosition
        {
            get { return _scrollPosition; }
            set
            {
                float size = ScrollSize;
                _scrollPosition = Mathf.Clamp(value, 0f, size);
                float normalized = size > 0f ? _scrollPosition / size : 0f;
                var val = scrollDirection == ScrollDirectionEnum.Vertical ? new Vector2(0f, 1f - normalized) : new Vector2(normalized, 0f);
                ScrollRect.normalizedPosition = val;
                scrollerScrolled?.Invoke(this, val, _scrollPosition);
            }
        }

        private float ScrollSize
        {
            get
            {
                float content = _cellEnds.Count > 0 ? _cellEnds[_cellEnds.Count - 1] : 0f;
                var rectTransform = transform as RectTransform;
                float view = rectTransform == null ? 0f
                    : scrollDirection == ScrollDirectionEnum.Vertical ? rectTransform.rect.height : rectTransform.rect.width;
                return Mathf.Max(0f, content - view);
            }
        }

        // Recycles the current cells, then asks the delegate for every cell again.
        public void ReloadData(float scrollPositionFactor = 0)
        {
            foreach (var cell in _activeCells)
            {
                if (cell != null)
                {
                    cell.active = false;
                    cell.gameObject.SetActive(false);
                    _recycled.Add(cell);
                }
            }
            _activeCells.Clear();
            _cellEnds.Clear();
            int count = NumberOfCells;
            // Cell ends are plain running sums of the delegate's sizes, with none of
            // EnhancedScroller's spacing or padding added.
            float end = 0f;
            for (int i = 0; i < count; i++)
            {
                end += Delegate.GetCellViewSize(this, i);
                _cellEnds.Add(end);
            }
            for (int i = 0; i < count; i++)
            {
                var cell = Delegate.GetCellView(this, i, i);
                if (cell == null)
                {
                    continue;
                }
                cell.dataIndex = i;
                cell.cellIndex = i;
                cell.active = true;
                _activeCells.Add(cell);
            }
            _scrollPosition = scrollPositionFactor * ScrollSize;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            int index = _recycled.FindIndex(c => c != null && c.prefab == cellPrefab);
            EnhancedScrollerCellView cell;
            if (index >= 0)
            {
                cell = _recycled[index];
                _recycled.RemoveAt(index);
                cell.gameObject.SetActive(true);
            }
            else
            {
                // New cells go directly under the scroller's own transform and are never
                // positioned, while EnhancedScroller parents them to its content container and
                // lays them out.
                cell = Instantiate(cellPrefab, transform);
                cell.prefab = cellPrefab;
            }
            return cell;
        }

        public void ClearAll()
        {
            foreach (var cell in _activeCells)
            {
                if (cell != null)
                {
                    Destroy(cell.gameObject);
                }
            }
            foreach (var cell in _recycled)
            {
                if (cell != null)
                {
                    Destroy(cell.gameObject);
                }
            }
            _activeCells.Clear();
            _recycled.Clear();
        }

        public int GetCellViewIndexAtPosition(float position)
        {
            for (int i = 0; i < _cellEnds.Count; i++)
            {
                if (position < _cellEnds[i])
                {
                    return i;
                }
            }
            return Mathf.Max(0, _cellEnds.Count - 1);
        }

        public void SetScrollPositionImmediately(float scrollPosition)
        {
            ScrollPosition = scrollPosition;
            LinearVelocity = 0f;
        }
    }
}
