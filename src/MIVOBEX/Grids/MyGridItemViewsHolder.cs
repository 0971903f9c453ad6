using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using UnityEngine.UI;

using frame8.Logic.Misc.Other.Extensions;

namespace MIVOBEX.Grids
{
    public class MyGridItemViewsHolder : CellViewsHolder
    {
        public Text titleText;
        public Image backgroundImage;
        public CellBtn cellBtn;
        public ImageLoader imageLoader;

        public Image lockImg;
        public Image lockImg2;
        public Text levelName;

        public override void CollectViews()
        {
            base.CollectViews();
            // Put the logic to reference your views here (left part of the old Initialization method)
            views.GetComponentAtPath("TitleText", out titleText);
            views.GetComponentAtPath("BackgroundImage", out backgroundImage);
            views.GetComponentAtPath("CellButton", out cellBtn);
            views.GetComponentAtPath("Image", out imageLoader);
            
            views.GetComponentAtPath("Lock", out lockImg);
            views.GetComponentAtPath("Lock/Lock2", out lockImg2);

            views.GetComponentAtPath("LevelName", out levelName);
        }

        // Public
        public void UpdateViews(MyGridItemModel model)
        {
            // Put the logic to "fill in"/update the views with the appropriate data, based on the passed model (right part of the old Initialization method)
            titleText.text = model.title;
            cellBtn.cellLevelIndex = model.levelIndex;
            cellBtn.isLock = model.isLock;
            lockImg.enabled = cellBtn.isLock;
            lockImg2.enabled = cellBtn.isLock;
            levelName.text = model.levelName;
            
            // The level image is hidden on locked cells and shown on unlocked ones.
            imageLoader.image.enabled = !cellBtn.isLock;

            if (model.isLock)
            {
                // Locked cells always show "????", so the number the adapter stored in levelName
                // is never displayed.
                levelName.text = "????";
            }
            else
            {
                // An unlocked cell named "????" is the mystery next level. Its image is loaded
                // with the extra flag set to true.
                if (model.levelName == "????")
                {
                    imageLoader.LoadIndex(model.levelIndex, true);
                    return;
                }
                else
                {
                    imageLoader.LoadIndex(model.levelIndex);
                }
            }
        }
    }
}
