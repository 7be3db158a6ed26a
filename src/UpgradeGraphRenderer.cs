using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The upgrade tree of one upgrade container (Global, Ascension or Rune): one UpgradeButton per
/// upgrade of that type, and a line from each upgrade to every upgrade of the same container that
/// depends on it. It binds when enabled, so it is bound whenever its screen opens, and rebinds when
/// upgrades change. The layout is made on the first bind; later binds only refresh the buttons and
/// lines.
/// </summary>
public class UpgradeGraphRenderer : GraphRenderer<UpgradeButton>
{
    public UpgradeType upgradeType;
    public float nodeWidth = 100;
    public float nodeHeight = 100;
    /// <summary>
    /// Line colours for a met and an unmet dependency.
    /// </summary>
    public Color unlockedLineColor = Color.white;
    public Color lockedLineColor = new Color(0.5f, 0.5f, 0.5f);

    private List<GraphNode<UpgradeButton>> nodes;
    private List<GraphEdge<UILineRenderer>> edges;

    private void OnEnable()
    {
        HandsManager.Get().OnUpgradesChanged += Bind;
        Bind();
    }

    private void OnDisable()
    {
        HandsManager.Get().OnUpgradesChanged -= Bind;
    }

    private void Bind()
    {
        if (nodes == null)
        {
            BuildGraph();
        }

        Bind(nodes, edges, nodes[0]);
    }

    private void BuildGraph()
    {
        nodes = new List<GraphNode<UpgradeButton>>();
        edges = new List<GraphEdge<UILineRenderer>>();
        var nodesByKey = new Dictionary<UpgradeKey, GraphNode<UpgradeButton>>();

        // The container is looked up at render time: an ascension replaces the data store's
        // containers.
        foreach (Upgrade upgrade in Upgrades.GetUpgrades(upgradeType))
        {
            UpgradeKey upgradeKey = upgrade.upgradeKey;
            var node = new GraphNode<UpgradeButton>(nodeWidth, nodeHeight,
                button => button.Bind(upgradeKey, Upgrades.GetUpgradeContainer(upgradeType)));
            nodes.Add(node);
            nodesByKey[upgradeKey] = node;
        }

        foreach (Upgrade upgrade in Upgrades.GetUpgrades(upgradeType))
        {
            foreach (UpgradeDependency dependency in upgrade.dependencies)
            {
                if (!IsInThisContainer(dependency) || !nodesByKey.TryGetValue(dependency.upgrade, out var from))
                {
                    continue;
                }

                edges.Add(new GraphEdge<UILineRenderer>(from, nodesByKey[upgrade.upgradeKey],
                    line => line.color = HandsManager.IsDependencyMet(dependency, Upgrades.GetUpgradeContainer(upgradeType))
                        ? unlockedLineColor
                        : lockedLineColor));
            }
        }
    }

    private bool IsInThisContainer(UpgradeDependency dependency)
    {
        return dependency.type switch
        {
            UpgradeDependencyType.CurrentUpgradeContainer => true,
            UpgradeDependencyType.GlobalUpgradeContainer => upgradeType == UpgradeType.Global,
            UpgradeDependencyType.AscensionUpgradeContainer => upgradeType == UpgradeType.Ascension,
            _ => false
        };
    }
}
