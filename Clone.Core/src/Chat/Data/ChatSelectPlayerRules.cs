/*
 * Computes the layout of the select-player popup from a tap point: which of its four buttons to
 * show, how tall the panel is for the visible buttons, and where the arrow and panel go. The panel
 * is clamped so that it stays inside a 640-unit-high design space centred on zero.
 */
namespace Clone.Core.Chat.Data;

public readonly struct ChatSelectPlayerPlacement
{
    public readonly float ArrowX;
    public readonly float ArrowY;
    public readonly float PanelX;
    public readonly float PanelY;

    public ChatSelectPlayerPlacement(float arrowX, float arrowY, float panelX, float panelY)
    {
        ArrowX = arrowX;
        ArrowY = arrowY;
        PanelX = panelX;
        PanelY = panelY;
    }
}

public static class ChatSelectPlayerRules
{
    public const float DesignHeight = 640f;
    public const float ArrowNudgeX = 1.5f;

    /// <summary>
    /// The first flag is set when not a friend, the second in world chat when not blocked, the
    /// third outside world chat, and the fourth when not blocked.
    /// </summary>
    public static ChatSelectPlayerButtons Buttons(bool isWorldChannel, bool isFriend, bool isBlocked) =>
        new(
            !isFriend,
            isWorldChannel && !isBlocked,
            !isWorldChannel,
            !isBlocked);

    /// <summary>
    /// Example: 3 items of height 40, padding 10 and 10, spacing 5 gives 120 + 20 + 10 = 150.
    /// </summary>
    public static float PanelHeight(int activeCount, float itemHeight, float paddingTop, float paddingBottom, float spacing) =>
        activeCount * itemHeight + paddingTop + paddingBottom + (activeCount - 1) * spacing;

    public static float MaxBottomY(float panelHeight) => -(DesignHeight * 0.5f - panelHeight);

    /// <summary>
    /// With a panel height of 150, the lowest allowed Y is -(320 - 150) = -170, so a tap at Y -200
    /// lifts the panel to -170. The arrow still uses the raw tap Y.
    /// </summary>
    public static ChatSelectPlayerPlacement Place(float localX, float localY, float arrowWidth, float itemHeight, float panelHeight)
    {
        var panelY = localY;
        var maxBottom = MaxBottomY(panelHeight);
        if (panelY < maxBottom)
        {
            panelY = maxBottom;
        }

        return new ChatSelectPlayerPlacement(
            localX + ArrowNudgeX,
            localY,
            arrowWidth * 0.5f + localX,
            panelY + itemHeight * 0.5f);
    }
}
