using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A line through points, in the local space of its rect. GraphRenderer sets the points of each edge
/// of a graph.
/// </summary>
public class UILineRenderer : MaskableGraphic
{
    public List<Vector2> points = new();
}
