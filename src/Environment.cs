/*
 * Exposes the last started instance statically; it stays null until Start runs.
 */
using UnityEngine;

public class Environment : MonoBehaviour
{
    public static Environment instance;
    public Transform environmentContainer;

    void Start()
    {
        instance = this;
    }
}
