/*
 * Previews the next part: ShowNext replaces the render camera's children with a copy of the part
 * on layer 5 with CenterPivot added, and shows the panel; Hide sets its alpha to zero.
 */
using UnityEngine;
using DG.Tweening;

public class NextFind : YaSingleMono<NextFind>
{
    public Camera renderCam;
    CanvasGroup canvasGroup;
    protected override void Awake()
    {
        base.Awake();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void ShowNext(GameObject target)
    {
        foreach (Transform tf in renderCam.transform)
        {
            Destroy(tf.gameObject);
        }
        canvasGroup.alpha = 1f;
        GameObject nextPart = Instantiate(target, renderCam.transform);
        nextPart.layer = 5;
        nextPart.AddComponent<CenterPivot>();
    }

    public void Hide()
    {
        canvasGroup.alpha = 0f;

    }
}
