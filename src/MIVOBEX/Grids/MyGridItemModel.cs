/*
 * Plain per-cell data: level number, lock flag, title, level name, color and sprite.
 */
using UnityEngine;

namespace MIVOBEX.Grids
{
    public class MyGridItemModel
    {
        public int levelIndex;
        public bool isLock;
        public string title;
        public string levelName;
        public Color color;
        public Sprite sprite;
    }
}
