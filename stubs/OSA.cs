// Small working replacement for OSA, the Optimized ScrollView Adapter, written from its callers in
// src/: a grid adapter that makes one cell per item, in groups (rows) under its content, a simple
// data helper and a component lookup by path. There is no recycling: the grid has few cells.
using System.Collections.Generic;
using Com.TheFallenGames.OSA.DataHelpers;
using UnityEngine;

namespace Com.TheFallenGames.OSA.CustomAdapters.GridView
{
    public class GridParams
    {
        public GameObject cellTemplate;
        public int cellsPerGroup = 1;
    }

    public class CellViewsHolder
    {
        public Transform views;
        public int ItemIndex;

        public virtual void CollectViews()
        {
        }
    }

    public abstract class GridAdapter<TParams, TCellVH> : MonoBehaviour, IItemCountListener
        where TParams : GridParams where TCellVH : CellViewsHolder, new()
    {
        public TParams Parameters;
        public Transform Content;
        public Vector3 Velocity;
        List<TCellVH> cells;

        protected virtual void Start()
        {
            cells = new List<TCellVH>();
        }

        public virtual void StopMovement()
        {
            Velocity = Vector3.zero;
        }

        protected abstract void UpdateCellViewsHolder(TCellVH viewsHolder);

        protected virtual void OnBeforeRecycleOrDisableCellViewsHolder(TCellVH inRecycleBinOrVisible, int newItemIndex)
        {
        }

        protected virtual void OnScrollPositionChanged(double normPos)
        {
        }

        // Binds every cell again.
        public void Refresh(bool contentPanEndEdgeStationary, bool keepVelocity)
        {
            foreach (var cell in cells)
            {
                UpdateCellViewsHolder(cell);
            }
        }

        // 0 at the first group, 1 at the last.
        public void ScrollToGroup(int groupIndex, float normalizedOffsetFromViewportStart, float normalizedPositionOfItemPivotToUse)
        {
            // Unlike OSA, which scrolls the content to bring the group into view at the given
            // offsets, this stub moves nothing and ignores both offset arguments. It only reports
            // the group's normalized position: group 2 of 5 groups gives 2 / 4 = 0.5.
            int last = Content.childCount - 1;
            OnScrollPositionChanged(last > 0 ? (double)groupIndex / last : 0);
        }

        void IItemCountListener.ItemCountChanged(int count)
        {
            foreach (var cell in cells)
            {
                OnBeforeRecycleOrDisableCellViewsHolder(cell, -1);
            }
            cells.Clear();
            foreach (Transform group in Content)
            {
                DestroyImmediate(group.gameObject);
            }
            Transform row = null;
            for (int i = 0; i < count; i++)
            {
                if (i % Parameters.cellsPerGroup == 0)
                {
                    row = new GameObject("Group").transform;
                    row.parent = Content;
                }
                var cellObject = Instantiate(Parameters.cellTemplate, row);
                cellObject.SetActive(true);
                var cell = new TCellVH { views = cellObject.transform, ItemIndex = i };
                cell.CollectViews();
                cells.Add(cell);
                UpdateCellViewsHolder(cell);
            }
        }
    }
}

namespace Com.TheFallenGames.OSA.DataHelpers
{
    // The adapter's side of the data helper.
    public interface IItemCountListener
    {
        void ItemCountChanged(int count);
    }

    public class SimpleDataHelper<T>
    {
        readonly IItemCountListener adapter;

        public SimpleDataHelper(IItemCountListener adapter)
        {
            this.adapter = adapter;
        }

        public List<T> List { get; } = new List<T>();

        public T this[int index] => List[index];

        public void NotifyListChangedExternally(bool freezeEndEdge) => adapter.ItemCountChanged(List.Count);

        public void ResetItems(IList<T> items, bool freezeEndEdge)
        {
            List.Clear();
            List.AddRange(items);
            NotifyListChangedExternally(freezeEndEdge);
        }
    }
}

namespace frame8.Logic.Misc.Other.Extensions
{
    public static class TransformExtensions
    {
        // The component T on the descendant at that path ("A/B"), or null.
        public static void GetComponentAtPath<T>(this Transform transform, string path, out T component) where T : Component
        {
            var found = transform.Find(path);
            component = found == null ? null : found.GetComponent<T>();
        }
    }
}
