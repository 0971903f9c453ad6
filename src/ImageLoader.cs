/*
 * Shows a level preview on a UI image: the sprite under LDR named by GamingUI's level list, or the
 * OpenBox sprite when gray is asked for or no preview loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageLoader : MonoBehaviour
{
    public Image image;

    public void LoadIndex(int index,bool gray = false)
    {
        StopAllCoroutines();
        if (gray)
        {
            StartCoroutine(LoadOpenBox());
            return;
        }

        StartCoroutine(LoadLevelSprite(index));
    }

    IEnumerator LoadLevelSprite(int index)
    {
        // Level indexes are 1-based, so level 1 reads element 0.
        string curName = GamingUI.Instance.allLdrLevels[index - 1];
        image.sprite = Resources.Load<Sprite>("LDR/" + curName);
        if (image.sprite == null)
        {
            StartCoroutine(LoadOpenBox());
        }
        yield break;
    }

    IEnumerator LoadOpenBox()
    {
        image.sprite = Resources.Load<Sprite>("OpenBox");
        yield break;
    }
}
