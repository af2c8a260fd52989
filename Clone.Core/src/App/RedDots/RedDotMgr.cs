using System;
using System.Collections.Generic;

namespace Clone.Core.App.RedDots
{
  /// <summary>
  /// The lobby's red-dot trees (the trees and nodes of <see cref="RedDotNames"/>). Only leaves take
  /// counts; every inner node and the tree root hold the sum of their leaves, so a lobby button lights
  /// while any of its pages has a dot. A node is only unique together with its tree name.
  /// </summary>
  public sealed class RedDotMgr
  {
    /// <summary>One node map per tree; each map also holds the tree's root under the tree name.</summary>
    private readonly Dictionary<string, Dictionary<string, Node>> mTrees =
      new Dictionary<string, Dictionary<string, Node>>();

    /// <summary>Parents are inserted before their children.</summary>
    public RedDotMgr()
    {
      Insert(RedDotNames.Mail, RedDotNames.Mail, RedDotNames.MailNode.LobbyBtn);
      Insert(RedDotNames.Mail, RedDotNames.MailNode.LobbyBtn, RedDotNames.MailNode.Mail);
      Insert(RedDotNames.Mail, RedDotNames.MailNode.LobbyBtn, RedDotNames.MailNode.SystemMail);
      Insert(RedDotNames.Mail, RedDotNames.MailNode.LobbyBtn, RedDotNames.MailNode.Social);

      Insert(RedDotNames.Welfare, RedDotNames.Welfare, RedDotNames.WelfareNode.Sign);

      Insert(RedDotNames.Activity, RedDotNames.Activity, RedDotNames.ActivityNode.LobbyNewLuna);
      Insert(RedDotNames.Activity, RedDotNames.Activity, RedDotNames.ActivityNode.Ramadan);

      Insert(RedDotNames.Calendar, RedDotNames.Calendar, RedDotNames.CalendarNode.LobbyEntry);

      Insert(RedDotNames.Bag, RedDotNames.Bag, RedDotNames.BagNode.LobbyBtn);

      Insert(RedDotNames.SupremeGift, RedDotNames.SupremeGift, RedDotNames.SupremeGiftNode.LobbyBtn);
      Insert(RedDotNames.SupremeGift, RedDotNames.SupremeGiftNode.LobbyBtn, RedDotNames.SupremeGiftNode.DailyTurn);
      Insert(RedDotNames.SupremeGift, RedDotNames.SupremeGiftNode.LobbyBtn, RedDotNames.SupremeGiftNode.OnceGift);
      Insert(RedDotNames.SupremeGift, RedDotNames.SupremeGiftNode.LobbyBtn, RedDotNames.SupremeGiftNode.EntryRed);

      Insert(RedDotNames.PlayVip, RedDotNames.PlayVip, RedDotNames.PlayVipNode.LobbyBtn);
      Insert(RedDotNames.PlayVip, RedDotNames.PlayVipNode.LobbyBtn, RedDotNames.PlayVipNode.DailyReward);
      Insert(RedDotNames.PlayVip, RedDotNames.PlayVipNode.LobbyBtn, RedDotNames.PlayVipNode.LevelAward);
    }

    private void Insert(string tree, string parent, string name)
    {
      if (!mTrees.TryGetValue(tree, out var nodes))
      {
        nodes = new Dictionary<string, Node>();
        nodes[tree] = new Node(tree, null);
        mTrees[tree] = nodes;
      }
      Node p = nodes[parent];
      p.ChildCount++;
      nodes[name] = new Node(name, p);
    }

    /// <summary>An unknown tree or node, or a null name, comes back as null.</summary>
    private Node Find(string tree, string node)
    {
      if (string.IsNullOrEmpty(tree) || string.IsNullOrEmpty(node)) return null;
      if (!mTrees.TryGetValue(tree, out var nodes) || !nodes.TryGetValue(node, out var n)) return null;
      return n;
    }

    /// <summary>The node's count; 0 for an unknown node.</summary>
    public int GetCount(string tree, string node)
    {
      Node n = Find(tree, node);
      return n == null ? 0 : n.Count;
    }

    /// <summary>
    /// Sets a leaf's count (below 0 counts as 0) and moves every ancestor by the same step. An
    /// inner node, an unknown node or an unchanged count does nothing and raises no event.
    /// </summary>
    public void SetCount(string tree, string node, int count)
    {
      Node n = Find(tree, node);
      if (n == null || n.ChildCount != 0) return;
      int v = Math.Max(count, 0) - n.Count;
      if (v == 0) return;

      var changed = new List<Node>();
      for (Node cur = n; cur != null; cur = cur.Parent)
      {
        cur.Count += v;
        changed.Add(cur);
      }
      // Listeners are told from the root down, after every count is already set.
      for (int i = changed.Count - 1; i >= 0; i--)
      {
        Node c = changed[i];
        foreach (Action<int> fn in c.Listeners.ToArray()) fn(c.Count);
      }
    }

    /// <summary>
    /// The callback receives the node's count on every change; the same delegate is added once.
    /// Remove it with the same tree, node and delegate.
    /// </summary>
    public void AddUpdateEvent(string tree, string node, Action<int> fn)
    {
      Node n = Find(tree, node);
      if (n == null || fn == null || n.Listeners.Contains(fn)) return;
      n.Listeners.Add(fn);
    }

    public void RemoveUpdateEvent(string tree, string node, Action<int> fn)
    {
      Find(tree, node)?.Listeners.Remove(fn);
    }

    private sealed class Node
    {
      public readonly string Name;
      public readonly Node Parent;
      public readonly List<Action<int>> Listeners = new List<Action<int>>();
      public int Count;
      public int ChildCount;

      public Node(string name, Node parent)
      {
        Name = name;
        Parent = parent;
      }
    }
  }
}
