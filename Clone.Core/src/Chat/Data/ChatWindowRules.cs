using System;
using System.Collections.Generic;

namespace Clone.Core.Chat.Data;

/// <summary>The chat input row for one state of the record button: the input's width and the emoji and red-packet buttons' x, in the window's units.</summary>
public readonly struct ChatInputLayout
{
    public readonly double InputWidth;
    public readonly double EmojiX;
    public readonly double RedpackX;
    public readonly bool RecordButtonVisible;

    public ChatInputLayout(double inputWidth, double emojiX, double redpackX, bool recordButtonVisible)
    {
        InputWidth = inputWidth;
        EmojiX = emojiX;
        RedpackX = redpackX;
        RecordButtonVisible = recordButtonVisible;
    }
}

/// <summary>
/// The chat window's plain rules: which chat windows a private domain keeps shut, when the red-packet
/// button shows, the input row's layout, which emote an emoji message plays, and which tab the window
/// opens on.
/// </summary>
public static class ChatWindowRules
{
    /// <summary>The windows a private domain keeps shut: the chat and the friends (the lobby hides their buttons too).</summary>
    static readonly HashSet<string> sSocialWindows = new() { "ChatWindow", "UIFriendWindow" };

    /// <summary>With the record button the input gives up its width to it, and the two buttons move left with the input's end.</summary>
    const double InputWidth = 560, RecordWidth = 70, EmojiX = 330, RedpackX = 400;

    /// <summary>The emote type whose skeleton the bubble prefab already holds.</summary>
    public const int DefaultEmojiType = 1;

    public static bool MayShow(string windowName, bool privateDomainIsOpen)
    {
        return !privateDomainIsOpen || !sSocialWindows.Contains(windowName);
    }

    /// <summary>
    /// Red packets are sent in the world channel only, and only where the send window is built: the
    /// live player has none, so there the button stays hidden.
    /// </summary>
    public static bool RedpackButtonVisible(int windowChannel, bool isLive)
    {
        return windowChannel == EWindowChatChannel.World && !isLive;
    }

    /// <summary>recordOn: the voice-record button is shown beside the input.</summary>
    public static ChatInputLayout InputLayout(bool recordOn)
    {
        double shift = recordOn ? RecordWidth : 0;
        return new ChatInputLayout(InputWidth - shift, EmojiX - shift, RedpackX - shift, recordOn);
    }

    /// <summary>
    /// An emoji message carries the emoji's id as its text. The table gives the id's emote (skeleton
    /// type and animation); an id the table does not hold plays the text as an animation of the
    /// prefab's own skeleton.
    /// </summary>
    public static (int type, string name) ResolveEmoji(IReadOnlyDictionary<int, (int Type, string Name)> table, string content)
    {
        if (table != null && int.TryParse(content, out int id) && table.TryGetValue(id, out var emoji))
        {
            return (emoji.Type, emoji.Name);
        }
        return (DefaultEmojiType, content ?? "");
    }

    /// <summary>
    /// The tab the chat window opens on: the private chat left open (friend or stranger), else the
    /// friends tab with unread friends, else the strangers tab with unread strangers, else the world.
    /// </summary>
    public static ChatStartTab OpenPageTab(long curPrivateId, Func<long, bool> isFriend, int friendRedDots, int strangerRedDots)
    {
        if (curPrivateId > 0)
        {
            return isFriend(curPrivateId) ? ChatStartTab.Friend : ChatStartTab.Stranger;
        }
        if (friendRedDots > 0)
        {
            return ChatStartTab.Friend;
        }
        return strangerRedDots > 0 ? ChatStartTab.Stranger : ChatStartTab.World;
    }
}
