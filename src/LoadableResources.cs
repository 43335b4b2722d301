/*
 * Collects the asset path strings for the GUI windows and screens, plus the analytics object, in
 * one static class, so callers can refer to a field instead of repeating a literal. The fields are
 * static but not readonly, so any code can reassign a path at runtime.
 */
using UnityEngine;

public static class LoadableResources 
{
    // GUI
    public static string GUI_WndBackground = "GUI/WindowBackground";
    public static string GUI_InputBlocker = "GUI/InputBlocker";
    public static string GUI_UIRoot = "GUI/UI Root";
    public static string GUI_Loading = "GUI/Loading/Loading";
    public static string GUI_MainMenu = "GUI/MainMenu/MainMenu";
    public static string GUI_Settings = "GUI/MainMenu/SettingsWindow";
    public static string GUI_InGameUI = "GUI/InGame/InGameUI";
    public static string GUI_PauseWindow = "GUI/InGame/PauseWindow";
    public static string GUI_GameOverWindow = "GUI/InGame/GameOverWindow";
    public static string GUI_InfoWindow = "GUI/InGame/InfoWindow";
    public static string GUI_VictoryWindow = "GUI/InGame/VictoryWindow";
    public static string GUI_ExitWindow = "GUI/MainMenu/ExitWindow";
    public static string GUI_WatchVideoWindow = "GUI/InGame/WatchVideoWindow";
    public static string GUI_NoInternetWindow = "GUI/InGame/NoInternetWindow";
    public static string GUI_TutorialWindow = "GUI/InGame/TutorialWindow";
    public static string GUI_CountDownWindow = "GUI/InGame/CountDownWindow";

    // Other
    public static string GAObject = "CoreManagers/GameAnalytics";
}
