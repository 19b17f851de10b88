// Stand-in for the Daydream controller (a device): the start holds and lets go of the click and app
// buttons; each ...Up is true for the one frame after its button's release.
using UnityEngine;

public static class GvrControllerInput
{
    private static bool clickButton;
    private static bool appButton;
    private static int clickUpFrame = -1;
    private static int appUpFrame = -1;

    public static bool ClickButton
    {
        get { return clickButton; }
        set
        {
            if (clickButton && !value)
            {
                clickUpFrame = Time.frameCount;
            }
            clickButton = value;
        }
    }

    public static bool AppButton
    {
        get { return appButton; }
        set
        {
            if (appButton && !value)
            {
                appUpFrame = Time.frameCount;
            }
            appButton = value;
        }
    }

    public static bool ClickButtonUp
    {
        get { return clickUpFrame == Time.frameCount; }
    }

    public static bool AppButtonUp
    {
        get { return appUpFrame == Time.frameCount; }
    }
}
