/*
 * Lays out a graph with MSAGL's layered (Sugiyama) layout and builds UI from the result. Each node
 * gets a node prefab instance at its centre and each edge gets a line renderer. GraphNode and
 * GraphEdge keep a render callback and the instance spawned for them, and Render passes that
 * instance to the callback. The first Bind builds the whole layout. Every later Bind ignores its
 * arguments and only re-runs the callbacks of the nodes and edges bound the first time, so a
 * different graph passed later changes nothing on screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Msagl.Core.Geometry;
using Microsoft.Msagl.Core.Geometry.Curves;
using Microsoft.Msagl.Core.Layout;
using Microsoft.Msagl.Layout.Layered;
using UnityEngine;
using UnityEngine.UI;

public class GraphEdge<T> : Edge where T : MonoBehaviour
{
    private readonly Action<T> render;
    private T instance;

    public GraphEdge(Node from, Node to, Action<T> render) : base(from, to)
    {
        this.render = render;
    }

    public void SetInstance(T instance)
    {
        this.instance = instance;
    }

    public void Render()
    {
        // The instance stays null until Bind has spawned it, so this is only meaningful after
        // layout.
        render(instance);
    }
}

public class GraphNode<T> : Node where T : MonoBehaviour
{
    private readonly Action<T> render;
    private T instance;

    /// <summary>
    /// The layout sizes the node from this width-by-height rectangle at the origin.
    /// </summary>
    public GraphNode(float width, float height, Action<T> render) : base(
        CurveFactory.CreateRectangle(width, height, new Point(0, 0)))
    {
        this.render = render;
    }

    public void SetInstance(T instance)
    {
        this.instance = instance;
    }

    public void Render()
    {
        render(instance);
    }
}

public class GraphRenderer<T> : MonoBehaviour where T : MonoBehaviour
{
    public T nodePrefab;
    public Transform nodeParent;
    public UILineRenderer uILineRendererPrefab;
    public ScrollRect scrollRect;

    private IList<GraphNode<T>> currentNodes;
    private IList<GraphEdge<UILineRenderer>> currentEdges;

    public void Bind(IList<GraphNode<T>> nodes, IList<GraphEdge<UILineRenderer>> edges, GraphNode<T> nodeToCenter)
    {
        // Refresh path: the layout and instances are kept as they are and only the stored
        // callbacks run again.
        if (currentNodes != null)
        {
            foreach (var node in currentNodes)
            {
                node.Render();
            }

            foreach (var edge in currentEdges)
            {
                edge.Render();
            }

            return;
        }

        currentNodes = nodes;
        currentEdges = edges;

        var geometryGraph = new GeometryGraph();
        // Clears instances left under the parent before spawning the new ones.
        foreach (Transform child in nodeParent)
        {
            Destroy(child.gameObject);
        }

        foreach (var node in nodes)
        {
            geometryGraph.Nodes.Add(node);
        }

        foreach (var edge in edges)
        {
            geometryGraph.Edges.Add(edge);
        }

        var settings = new SugiyamaLayoutSettings
        {
            LayerSeparation = 50,
            NodeSeparation = 50
        };

        new LayeredLayout(geometryGraph, settings).Run();

        var center = geometryGraph.BoundingBox.Center;

        // Moving the bounding box centre to the origin centres the graph on the parent's anchor
        // point.
        geometryGraph.Translate(new Point(-center.X, -center.Y));

        foreach (var edge in geometryGraph.Edges)
        {
            var instance = Instantiate(uILineRendererPrefab, nodeParent);
            // Y is negated to turn MSAGL coordinates into anchored UI positions. Both edge ends
            // are also shifted by 50 on each axis, which node positions do not get.
            instance.points = new List<Vector2>
            {
                new Vector2((float)edge.Curve.Start.X - 50f,
                    (float)(-edge.Curve.Start.Y) - 50f),
                new Vector2((float)edge.Curve.End.X - 50f,
                    (float)(-edge.Curve.End.Y) - 50f),
            };
            // Only GraphEdge edges get their instance and callback; any other edge still gets a
            // line, but no callback runs for it.
            if (edge is GraphEdge<UILineRenderer> { } graphEdge)
            {
                graphEdge.SetInstance(instance);
                graphEdge.Render();
            }
        }

        foreach (var node in geometryGraph.Nodes)
        {
            var instance = Instantiate(nodePrefab, nodeParent);
            ((RectTransform)instance.transform).anchoredPosition =
                new Vector2((float)node.BoundingBox.Center.X, (float)(-node.BoundingBox.Center.Y));
            if (node is GraphNode<T> { } graphNode)
            {
                graphNode.SetInstance(instance);
                graphNode.Render();
            }
        }

        // The content is sized to the layout bounds plus 100 in width and 150 in height; for
        // example, 400×300 bounds give 500×450.
        var extraOffset = new Vector2((float)geometryGraph.BoundingBox.Width + 100,
            (float)geometryGraph.BoundingBox.Height + 150);
        ((RectTransform)transform).sizeDelta = extraOffset;

        // Scrolls to the horizontal middle and the top.
        scrollRect.normalizedPosition = new Vector2(0.5f, 1f);
    }
}
