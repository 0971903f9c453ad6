using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Com.TheFallenGames.OSA.DataHelpers;

using System.Collections.Generic;
using UnityEngine;

namespace MIVOBEX.Grids
{
    public class MenuGridAdapter : GridAdapter<GridParams, MyGridItemViewsHolder>
    {
        // Resources 
        public UnityEngine.Sprite lockSprite;

        // Helpers
        public SimpleDataHelper<MyGridItemModel> Data { get; private set; }

        /// <summary>
        /// Left empty so the adapter stays uninitialized until SetUpMenu supplies the level count.
        /// </summary>
        protected override void Start()
        {
        }
        public void SetUpMenu(int levelCount)
        {
            // Setup my data
            Data = new SimpleDataHelper<MyGridItemModel>(this);
            // The adapter is initialized here rather than in Start, after Data exists and before
            // any items are added.
            base.Start();

            // Calling this initializes internal data and prepares the adapter to handle item count changes
            RetrieveDataAndUpdate(levelCount);
        }

        public override void StopMovement()
        {
            // A stop at more than 300 units of velocity sets the controller's stoped flag.
            // OnScrollPositionChanged clears it again once either end of the scroll is reached.
            if (Velocity.magnitude > 300)
            {
                MenuController.Instance.stoped = true;
            }
            base.StopMovement();
        }

        #region GridView.Adapter overrides

        // This is called anytime a previously invisible item become visible, or after it's created, or when anything that requires a refresh happens
        // Here you bind the data from the model to the item's views
        protected override void UpdateCellViewsHolder(MyGridItemViewsHolder newOrRecycled)
        {
            // In this callback, "newOrRecycled.ItemIndex" is guaranteed to always reflect the
            // index of item that should be represented by this views holder. You'll use this index
            // to retrieve the model from your data set
            var model = Data[newOrRecycled.ItemIndex];


            // The model is rewritten on every bind, so the lock state follows the current
            // progress. With unlockLevelIndex 3, indices 0..2 are unlocked and index 3 onward is
            // locked and shows its number.
            if (newOrRecycled.ItemIndex > MenuController.Instance.unlockLevelIndex - 1)
            {
                model.isLock = true;
                model.levelName = (newOrRecycled.ItemIndex + 1).ToString();
            }
            else
            {
                model.isLock = false;
                // allLdrLevels must hold at least unlockLevelIndex entries, or this index goes out
                // of range.
                model.levelName = GamingUI.Instance.allLdrLevels[newOrRecycled.ItemIndex];
            }

            // The last unlocked cell (index 2 when unlockLevelIndex is 3) is the mystery next
            // level. This overrides the name set above.
            if (newOrRecycled.ItemIndex == MenuController.Instance.unlockLevelIndex - 1)
            {
                model.levelName = "????";
            }

            // "Fill in"/update the views with the appropriate data
            newOrRecycled.UpdateViews(model);
        }

        protected override void OnBeforeRecycleOrDisableCellViewsHolder(MyGridItemViewsHolder inRecycleBinOrVisible, int newItemIndex)
        {
            base.OnBeforeRecycleOrDisableCellViewsHolder(inRecycleBinOrVisible, newItemIndex);
        }
        #endregion

        // Public
        public void AddItemsAt(int index, IList<MyGridItemModel> items)
        {
            Data.List.InsertRange(index, items);
            Data.NotifyListChangedExternally(false);
        }

        public void RemoveItemsFrom(int index, int count)
        {
            Data.List.RemoveRange(index, count);
            Data.NotifyListChangedExternally(false);
        }

        public void SetItems(IList<MyGridItemModel> items)
        {
            Data.ResetItems(items, false);
        }

        // Private
        void RetrieveDataAndUpdate(int count)
        {
            StartCoroutine(FetchMoreItemsFromDataSourceAndUpdate(count));
        }

        protected override void OnScrollPositionChanged(double normPos)
        {
            base.OnScrollPositionChanged(normPos);

            // Detect if we are at the end or beginning (change these values if need some threshold)

            if (normPos >= 1 || normPos <= 0)
            {
                if (MenuController.Instance.stoped)
                {
                    MenuController.Instance.stoped = false;
                }
            }
        }

        /// <summary>
        /// The models are built synchronously. The method only yields at the end, so they are added
        /// as soon as StartCoroutine runs. levelIndex and title are 1-based.
        /// </summary>
        System.Collections.IEnumerator FetchMoreItemsFromDataSourceAndUpdate(int count)
        {
            var newItems = new MyGridItemModel[count];
            for (int i = 0; i < count; i++)
            {
                var item = new MyGridItemModel()
                {
                    levelIndex = i + 1,
                    title = (i + 1).ToString(),
                    color = Color.gray,
                };
                newItems[i] = item;
            }

            OnDataRetrieved(newItems);

            yield break;
        }

        void OnDataRetrieved(MyGridItemModel[] newItems)
        {
            // Add the items
            Data.List.AddRange(newItems);

            // And notify of the items changed remotely
            Data.NotifyListChangedExternally(false);
        }
    }
}
