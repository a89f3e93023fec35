/*
 * Describes outline trees loaded from files and lets a view select a node by file name and
 * reference id. After files are added, PrepareRefIdList must run to give each descendant its level
 * and ancestor chain and to index nodes by "fileName|refId". SelectNode then looks up that key and
 * moves the single selection flag. FindVisibleParentIfInvisible uses the prepared ancestor chain
 * to find which node is shown when a branch is collapsed.
 */
using Velrirex.Robot.Monitor.ViewModels;

namespace Velrirex.Robot.Monitor.Models;

[Serializable]
public class OutLineTreeNode : ViewModelBase
{
    public List<OutLineTreeNode> SubItems { get; set; } = new List<OutLineTreeNode>();

    public string RefId { get; set; }

    public bool IsRoot { get; set; }

    /// <summary>
    /// Ordered from the root down to the direct parent. It stays empty for root nodes and for any
    /// node until PrepareRefIdList runs.
    /// </summary>
    public List<OutLineTreeNode> AscendingAncestors { get; set; } = new List<OutLineTreeNode>();

    public int Level { get; set; }

    public string Name { get; set; }

    private bool isExpanded = true;

    public bool IsExpanded
    {
        get => isExpanded;
        set
        {
            if (isExpanded == value)
            {
                return;
            }

            isExpanded = value;
        }
    }

    private bool isSelected = false;

    public bool IsSelected
    {
        get => isSelected;
        set
        {
            if (isSelected == value)
            {
                return;
            }

            isSelected = value;
        }
    }

    /// <summary>
    /// Returns the outermost collapsed ancestor, because the list runs from the root down. With
    /// root→A (collapsed)→B (collapsed)→this, A is returned; with no collapsed ancestor, the node
    /// itself is returned.
    /// </summary>
    public void FindVisibleParentIfInvisible(out OutLineTreeNode visibleNode)
    {
        var notExpandedParent = this.AscendingAncestors.FirstOrDefault(p => p.IsExpanded == false);
        visibleNode = notExpandedParent ?? this;
    }
}

public class OutLineFileModel
{
    public string Md5CheckSum { get; set; }

    public OutLineTreeNode RootNode { get; set; }

    public string? FileName { get; set; }

    public bool IsMock { get; set; }
}

public class OutLineFileModelCollection
{
    /// <summary>
    /// Only non-root nodes with a non-blank RefId are indexed. Dictionary.Add throws on a repeated
    /// key, so two such nodes sharing a RefId in one file make preparation throw.
    /// </summary>
    private readonly Dictionary<string, OutLineTreeNode> refIdNodeDict = new Dictionary<string, OutLineTreeNode>();

    private readonly List<OutLineFileModel> models = new List<OutLineFileModel>();

    public void Add(OutLineFileModel outLineFileModel)
    {
        models.Add(outLineFileModel);
    }

    public bool Any()
    {
        return models.Any();
    }

    public List<OutLineTreeNode> SubTreeNodes
    {
        get
        {
            return models.Select(p => p.RootNode).ToList();
        }
    }

    /// <summary>
    /// Starts as a detached placeholder node, so ClearSelection and SelectNode never see null
    /// before a real selection.
    /// </summary>
    private OutLineTreeNode lastSelectNode = new OutLineTreeNode();

    public void ClearSelection()
    {
        lastSelectNode.IsSelected = false;
    }

    /// <summary>
    /// 通过refId选中outline文件中定义的指定的树节点
    /// </summary>
    /// <param name="outlineFileName"></param>
    /// <param name="refId"></param>
    public void SelectNode(string outlineFileName, string refId)
    {
        // An unknown key leaves the current selection untouched.
        var key = outlineFileName + "|" + refId;
        this.refIdNodeDict.TryGetValue(key, out OutLineTreeNode node);
        if (node != null)
        {
            lastSelectNode.IsSelected = false;
            lastSelectNode = node;
            lastSelectNode.IsSelected = true;
        }
    }

    /// <summary>
    /// 预处理所有outline树，处理父子关系，以及RefId和节点的关系
    /// </summary>
    public void PrepareRefIdList()
    {
        //如果前面已经生成过了，说明不是第一次运行，直接返回
        if (refIdNodeDict.Count > 0) return;

        // Every root is treated as level 0, so first-level children get level 1. Roots keep
        // whatever Level they already had.
        var currentLevel = 0;
        foreach (var model in models)
        {
            PrepareRefIdList(model.FileName, model.RootNode, currentLevel);
        }
    }

    private void PrepareRefIdList(string fileName, OutLineTreeNode node, int currentLevel)
    {
        // Recursion stops at leaves, and a null SubItems list is tolerated.
        if (node == null || node.SubItems == null || node.SubItems.Count == 0)
        {
            return;
        }

        var nextLevel = currentLevel + 1;
        foreach (var subItem in node.SubItems)
        {
            subItem.Level = nextLevel;
            // Each child gets its own new list, so siblings never share or alter one another's
            // ancestor chain.
            subItem.AscendingAncestors = new List<OutLineTreeNode>(node.AscendingAncestors) { node };
            if (!string.IsNullOrWhiteSpace(subItem.RefId))
            {
                // A null file name becomes an empty string in the key, for example "|x".
                this.refIdNodeDict.Add(fileName + "|" + subItem.RefId, subItem);
            }

            PrepareRefIdList(fileName, subItem, nextLevel);
        }
    }
}
