/*
 * Declares an empty MonoBehaviour, so attaching it to a GameObject adds a component that does
 * nothing.
 */
using UnityEngine;

public class DeletePlayerPrefs : MonoBehaviour
{
}
