using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.UI._UIBase
{
    /// <summary>
    /// Vertical table: rows are stacked from the top down by their UIVTableItem.Height and moved up
    /// by the scroll offset. A row that sticks to the top or bottom stays inside the view when it
    /// would scroll out of it.
    /// </summary>
    public class UIVTable : MonoBehaviour
    {
        public float ViewHeight = 600f;

        private List<UIVTableItem> items = new List<UIVTableItem>();
        private Dictionary<int, GameObject> itemMap = new Dictionary<int, GameObject>();
        private float scrollY;

        /// <summary>
        /// Appends item as the last row; id is the key GetItemInstance finds it by.
        /// </summary>
        public void AddItem(GameObject item, int id)
        {
            item.transform.parent = transform;
            item.transform.localScale = Vector3.one;
            items.Add(item.GetComponent<UIVTableItem>());
            itemMap[id] = item;
            Layout();
        }

        public GameObject GetItemInstance(int id)
        {
            return itemMap[id];
        }

        /// <summary>
        /// Scrolls so that row is at the top of the view.
        /// </summary>
        public void SetScrollY(int row)
        {
            scrollY = GetTop(row);
            Layout();
        }

        public void ScrollToBottom()
        {
            scrollY = GetMaxScroll();
            Layout();
        }

        /// <summary>
        /// Brings the scroll offset back into the range the rows fill.
        /// </summary>
        public void ClampTable()
        {
            scrollY = Mathf.Clamp(scrollY, 0f, GetMaxScroll());
            Layout();
        }

        private float GetTop(int row)
        {
            float top = 0f;
            for (int i = 0; i < row && i < items.Count; i++)
            {
                top += items[i].Height;
            }
            return top;
        }

        private float GetMaxScroll()
        {
            float height = GetTop(items.Count);
            return height > ViewHeight ? height - ViewHeight : 0f;
        }

        private void Layout()
        {
            float top = 0f;
            for (int i = 0; i < items.Count; i++)
            {
                UIVTableItem item = items[i];
                float y = scrollY - top;
                if (item.StickToTop && y > 0f)
                {
                    y = 0f;
                }
                if (item.StickToBottom && y - item.Height < -ViewHeight)
                {
                    y = item.Height - ViewHeight;
                }
                item.transform.localPosition = new Vector3(0f, y, 0f);
                top += item.Height;
            }
        }
    }
}
