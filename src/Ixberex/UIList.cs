/*
 * Basic list UI pieces: a view keeping a pool of cells cloned from one template and handing each
 * shown cell to a renderer, a long-press button, and a generic page pairing item views with item
 * infos by position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Ixberex
{
    public class IUListItemView : MonoBehaviour
    {
    }

    /// <summary>
    /// Builds cells from its cell template and renders each through the cell renderer.
    /// </summary>
    public class IUListView : MonoBehaviour
    {
        [SerializeField] private GameObject m_CellTemplate;
        private List<Transform> m_Cells = new List<Transform>();
        private Action<Transform, int> m_CellRenderer;

        private void Awake()
        {
            // Hidden so the template itself never shows as a cell; clones are switched on in
            // SetDataCount.
            m_CellTemplate.SetActive(false);
        }

        public void SetCellRenderer(Action<Transform, int> renderer)
        {
            m_CellRenderer = renderer;
        }

        public void SetDataCount(int count)
        {
            // The pool only grows: count 5 then 3 keeps five cells, hides the last two and renders
            // indexes 0 to 2.
            while (m_Cells.Count < count)
            {
                GameObject cell = Instantiate(m_CellTemplate);
                cell.transform.SetParent(transform);
                m_Cells.Add(cell.transform);
            }
            for (int i = 0; i < m_Cells.Count; i++)
            {
                m_Cells[i].gameObject.SetActive(i < count);
                // Without a renderer, cells are shown but left unfilled.
                if (i < count && m_CellRenderer != null)
                {
                    m_CellRenderer(m_Cells[i], i);
                }
            }
        }
    }

    /// <summary>
    /// A long-press button; onLonClick fires on the press.
    /// </summary>
    public class LongClickBtn : MonoBehaviour
    {
        public UnityEvent onLonClick = new UnityEvent();
    }

    public class BaseItemInfo<T>
    {
        public int Index;
        public T Data;
    }

    public abstract class BaseItemView<T> : IUListItemView
    {
        public abstract void SetItemInfo(BaseItemInfo<T> info);
    }

    /// <summary>
    /// A page of item views, each shown with the item info at its position.
    /// </summary>
    public class BaseScrollViewPage<T> : MonoBehaviour
    {
        protected List<BaseItemView<T>> ItemList = new List<BaseItemView<T>>();
        protected List<BaseItemInfo<T>> ItemInfoList = new List<BaseItemInfo<T>>();

        private void Awake()
        {
            // Subclasses set up through OnUIInit; this Awake is private, so a subclass should not
            // declare its own.
            OnUIInit();
        }

        protected virtual void OnUIInit()
        {
        }

        protected Sprite FindSprite(string spriteName)
        {
            // Resources.Load returns null when no sprite exists at that path in a Resources
            // folder.
            return Resources.Load<Sprite>(spriteName);
        }

        protected void BuildContent(List<BaseItemView<T>> list)
        {
            for (int i = 0; i < list.Count && i < ItemInfoList.Count; i++)
            {
                list[i].SetItemInfo(ItemInfoList[i]);
            }
        }

        /// <summary>
        /// Shows the item infos from that position on.
        /// </summary>
        protected void AddContentByIndex(int index)
        {
            for (int i = index; i < ItemList.Count && i < ItemInfoList.Count; i++)
            {
                ItemList[i].SetItemInfo(ItemInfoList[i]);
            }
        }

        protected void OnClose()
        {
            // Only the infos are cleared; the views stay for reuse.
            ItemInfoList.Clear();
        }
    }
}
