/*
 * Keeps a pool of row objects under a view in step with a model list, filling each row through a
 * binder supplied by the caller. Update calls ReflectModel every frame. When the model is empty it
 * hides all rows; otherwise it starts a coroutine that walks the model one row per frame. The
 * coroutine handle is shared state: while it is set no new pass starts, and clearing it at the end
 * lets the next frame begin a fresh pass.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Brirovel.UI
{
    public class ListViewController<T> : MonoBehaviour
    {
        public GameObject view;

        public GameObject itemDelegate;

        [HideInInspector]
        public List<T> model;

        public delegate void BindItem(GameObject item, T data);

        public BindItem binder;

        List<GameObject> mItems;

        private Coroutine handleCoroutine = null;

        void Awake()
        {
            mItems = new List<GameObject>();
            model = new List<T>();
        }

        // Update is called once per frame
        void Update()
        {
            ReflectModel();
        }

        private void ReflectModel()
        {
            if (model.Count == 0)
            {
                ClearList();
                return;
            }
            if (!itemDelegate || binder == null || !view)
                return;

            if (handleCoroutine == null)
            {
                int index = 0;
                handleCoroutine = StartCoroutine(IE_HandleDisplayItems(index));
            }
        }

        /// <summary>
        /// The same i carries across the three loops, so each loop resumes where the last one
        /// stopped; with 3 model entries and 5 rows, rows 0-2 are rebound and rows 3-4 are hidden,
        /// over five frames.
        /// </summary>
        private IEnumerator IE_HandleDisplayItems(int i)
        {
            //Display already existing items
            for (i = 0; i < Math.Min(model.Count, mItems.Count); i++)
            {
                DisplayItem(mItems[i], model[i]);
                yield return null;
            }

            //Add and Display the missing items
            for (; i < model.Count; i++)
            {
                GameObject item = AddItem();
                if (item)
                    DisplayItem(item, model[i]);
                yield return null;
            }

            //Clear remaining existing items
            for (; i < mItems.Count; i++)
            {
                ClearItem(mItems[i]);
                yield return null;
            }
            handleCoroutine = null;
        }

        private void ClearList()
        {
            foreach (var item in mItems)
            {
                ClearItem(item);
            }
            handleCoroutine = null;
        }

        private void ClearItem(GameObject item)
        {
            item.SetActive(false);
        }

        private void DisplayItem(GameObject item, T data)
        {
            binder(item, data);
            item.SetActive(true);
        }

        private GameObject AddItem()
        {
            if (!itemDelegate || !view)
                return null;

            var item = UnityEngine.Object.Instantiate(itemDelegate);
            mItems.Add(item);
            // Parenting the row under view places it in the list's hierarchy; the row stays in
            // mItems and is hidden rather than destroyed when it is not needed.
            item.transform.parent = view.transform;

            return item;
        }
    }
}
