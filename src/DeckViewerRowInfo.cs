/*
 * Serializable data for one row: a container transform, a list of suits and a wildcard flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DeckViewerRowInfo
{
    public Transform container;
    public List<Suit> suits;
    public bool forWildcard;

    public DeckViewerRowInfo()
    {
        
    }
}
