/*
 * Each pointer press runs PushOther, which clears stoped a frame later.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ContentTest : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        StartCoroutine(MenuController.Instance.PushOther());

    }
}
