/*
 * Keeps badge counters in named trees where a change to a leaf is also added to every ancestor,
 * and holds small helpers for chat reporting and the select-player popup. The constructor builds
 * two fixed trees. IncCount, ReduceCount and ClearCount all go through ChangeCount, which walks
 * from a leaf up to the root and then raises onChanged once for each node it touched.
 * ChatReportRules maps report buttons to types, decides what may be reported and hands a report to
 * the host.
 */
using System;
using System.Collections.Generic;
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Data
{
    /// <summary>
    /// 通用小红点树，支持同一 tree 下多父子节点、C# 事件通知与聚合计数。
    /// </summary>
    public sealed class ChatRedDots
    {
        /// <summary>
        /// Tree keys; each one also names the root node that Insert creates for its tree.
        /// </summary>
        public const string EFriendTreeNodeType = "EFriendTreeNodeType";
        public const string EChatTreeNodeType = "EChatTreeNodeType";

        /// <summary>
        /// Maps a tree name to its node names and then to nodes. Names are unique only within one
        /// tree, so "Friend" exists as a separate node in each tree.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, Node>> mTrees =
            new Dictionary<string, Dictionary<string, Node>>();
        /// <summary>
        /// Raised with (tree, node name, new count) for each node whose count changed.
        /// </summary>
        public readonly LuaEvent<string, string, int> onChanged = new LuaEvent<string, string, int>();

        public static class ChatNode
        {
            public const string Lobby = "Lobby";
            public const string Friend = "Friend";
            public const string Stranger = "Stranger";
        }

        public static class FriendNode
        {
            public const string LobbyBtn = "LobbyBtn";
            public const string Friend = "Friend";
            public const string Present = "Present";
            public const string Request = "Request";
            public const string None = "None";
        }

        /// <summary>
        /// Parents must be inserted before their children, because Insert looks the parent up with
        /// the indexer.
        /// </summary>
        public ChatRedDots()
        {
            Insert(EChatTreeNodeType, EChatTreeNodeType, ChatNode.Lobby);
            Insert(EChatTreeNodeType, ChatNode.Lobby, ChatNode.Friend);
            Insert(EChatTreeNodeType, ChatNode.Lobby, ChatNode.Stranger);
            Insert(EFriendTreeNodeType, EFriendTreeNodeType, FriendNode.LobbyBtn);
            Insert(EFriendTreeNodeType, FriendNode.LobbyBtn, FriendNode.Friend);
            Insert(EFriendTreeNodeType, FriendNode.LobbyBtn, FriendNode.Present);
            Insert(EFriendTreeNodeType, FriendNode.LobbyBtn, FriendNode.Request);
            Insert(EFriendTreeNodeType, FriendNode.LobbyBtn, FriendNode.None);
        }

        /// <summary>
        /// A repeated name is ignored, so a parent's ChildCount grows only for a new child. An
        /// unknown parent makes the indexer throw KeyNotFoundException.
        /// </summary>
        private void Insert(string tree, string parent, string name)
        {
            if (!mTrees.TryGetValue(tree, out var nodes))
            {
                nodes = new Dictionary<string, Node>();
                nodes[tree] = new Node(tree, null);
                mTrees[tree] = nodes;
            }
            if (nodes.ContainsKey(name)) return;
            Node p = nodes[parent];
            p.ChildCount++;
            nodes[name] = new Node(name, p);
        }

        private Node Find(string tree, string node)
        {
            // Null or empty names, unknown trees and unknown nodes all yield null, which callers
            // treat as zero or as nothing to do.
            if (string.IsNullOrEmpty(node)) return null;
            if (!mTrees.TryGetValue(tree, out var nodes) ||
                !nodes.TryGetValue(node, out var n)) return null;
            return n;
        }

        public int GetCount(string tree, string node)
        {
            Node n = Find(tree, node);
            return n == null ? 0 : n.Count;
        }

        public void ChangeCount(string tree, string node, int v)
        {
            Node n = Find(tree, node);
            // Only leaves take direct changes. Interior counts are running sums kept up by the
            // walk below, and a zero delta fires no events.
            if (n == null || n.ChildCount != 0 || v == 0) return;
            int count = n.Count + v;
            // A decrease larger than the count is cut so that the leaf lands on zero. For example,
            // Friend at 2 with v = -5 gives -3, so v becomes -2, and Lobby and the root also drop
            // by 2.
            if (v < 0 && count < 0) v = -n.Count;

            var changed = new List<Node>();
            for (Node cur = n; cur != null; cur = cur.Parent)
            {
                cur.Count += v;
                changed.Add(cur);
            }
            // Events go out in reverse walk order, from the root down to the leaf.
            for (int i = changed.Count - 1; i >= 0; i--)
                onChanged.Invoke(tree, changed[i].Name, changed[i].Count);
        }

        public void IncCount(string tree, string node, int v = 1) => ChangeCount(tree, node, v);
        public void ReduceCount(string tree, string node, int v = 1) => ChangeCount(tree, node, -v);
        /// <summary>
        /// Does nothing on interior nodes, because ChangeCount rejects them, and does nothing when
        /// the count is already zero.
        /// </summary>
        public void ClearCount(string tree, string node)
        {
            int count = GetCount(tree, node);
            if (count > 0) ChangeCount(tree, node, -count);
        }

        /// <summary>
        /// A nonzero ChildCount marks an interior node, and Count on such a node is the sum of the
        /// deltas applied beneath it.
        /// </summary>
        private sealed class Node
        {
            public readonly string Name;
            public readonly Node Parent;
            public int Count;
            public int ChildCount;
            public Node(string name, Node parent)
            {
                Name = name;
                Parent = parent;
            }
        }
    }

    /// <summary>聊天举报规则纯逻辑。</summary>
    public static class ChatReportRules
    {
        public const string Path = "report/reportBadContent.do";
        public const int ContentTypeChat = 1;

        public const int Illegal = 1;
        public const int Religion = 2;
        public const int Discomfort = 3;
        public const int FloodTheScreen = 4;
        public const int Curse = 5;
        public const int Other = 6;

        /// <summary>
        /// Buttons 1 to 6 map to the report type with the same number. Any other button gives 0,
        /// which Send rejects.
        /// </summary>
        public static int TypeOfButton(int button)
        {
            switch (button)
            {
                case 1: return Illegal;
                case 2: return Religion;
                case 3: return Discomfort;
                case 4: return FloodTheScreen;
                case 5: return Curse;
                case 6: return Other;
                default: return 0;
            }
        }

        /// <summary>
        /// Only another player's Word or Voice message can be reported.
        /// </summary>
        public static bool CanReport(bool isSelf, Chat_EChatMsgType msgType)
        {
            bool content = msgType == Chat_EChatMsgType.Word;
            bool voice = msgType == Chat_EChatMsgType.Voice;
            return !isSelf && (content || voice);
        }

        /// <summary>
        /// For example, bgHeight 200 gives (640 - 200) * 0.5 = 220.
        /// </summary>
        public static float MaxY(float bgHeight) => (640f - bgHeight) * 0.5f;

        /// <summary>
        /// Clamps posY into [-maxY, maxY]. With maxY 220, 300 becomes 220, -300 becomes -220 and
        /// 100 stays.
        /// </summary>
        public static float CheckPosBorderY(float posY, float maxY)
        {
            if (posY > 0f && posY > maxY) return maxY;
            if (posY < 0f && posY < -maxY) return -maxY;
            return posY;
        }

        /// <summary>
        /// Returns true once the host call is made. A null context or message, a type outside 1 to
        /// 6, or a host that is not IChatHostServices returns false and sends nothing.
        /// </summary>
        public static bool Send(ChatContext ctx, ChatMsgStruct msg, int reportType)
        {
            if (ctx == null || msg == null || reportType < Illegal || reportType > Other)
                return false;
            if (!(ctx.Host is IChatHostServices host)) return false;
            host.ReportBadContent(msg.speakId, msg.chatContent, reportType, ContentTypeChat);
            return true;
        }
    }

    /// <summary>聊天选择玩家弹窗的按钮显示状态。</summary>
    public readonly struct ChatSelectPlayerButtons
    {
        public readonly bool Info;
        public readonly bool AddFriend;
        public readonly bool PrivateChat;
        public readonly bool RemovePrivate;
        public readonly bool Mute;

        public ChatSelectPlayerButtons(
            bool addFriend,
            bool privateChat,
            bool removePrivate,
            bool mute)
        {
            Info = true;
            AddFriend = addFriend;
            PrivateChat = privateChat;
            RemovePrivate = removePrivate;
            Mute = mute;
        }

        /// <summary>
        /// Ranges from 1 to 5, because Info is always counted.
        /// </summary>
        public int ActiveCount
        {
            get
            {
                return 1 + (AddFriend ? 1 : 0) + (PrivateChat ? 1 : 0) +
                       (RemovePrivate ? 1 : 0) + (Mute ? 1 : 0);
            }
        }
    }
}
