/*
 * Menu cell button: a press starts the cell's level when unlocked, else runs
 * MenuController.PushOther; negative indexes ignore presses.
 */
using UnityEngine;

public class CellBtn : MonoBehaviour
{
    public int cellLevelIndex = -1;

    public bool isLock;

    public void BtnPush()
    {
        if (cellLevelIndex < 0) return;

        if (!isLock)
        {
            MenuController.Instance.MenuStartLevel(cellLevelIndex);
        }
        else
        {
            StartCoroutine(MenuController.Instance.PushOther());
        }
    }
}
