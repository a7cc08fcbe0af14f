using UnityEngine;

public class Utils
{
    /// <summary>
    /// Shows or hides a group fully: alpha, input and raycast blocking together.
    /// </summary>
    public static void ActiveCanvasGroup(CanvasGroup group, bool enable)
    {
        group.alpha = enable ? 1 : 0;
        group.interactable = enable;
        group.blocksRaycasts = enable;
    }

    /// <summary>
    /// Changes input and raycasts only; alpha stays as it was.
    /// </summary>
    public static void ActiveMainMenu(CanvasGroup group, bool enable)
    {
        group.interactable = enable;
        group.blocksRaycasts = enable;
    }
}
