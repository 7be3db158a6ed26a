/*
 * Marks a UI object whose doesBlock flag InputManager checks on pointer hits.
 */
using UnityEngine;

public class RaycastBlocker : MonoBehaviour
{
    public bool doesBlock = true;
}
