/*
 * Holds static flags and constants that decide version display, cursor hiding and storage format,
 * and platform checks based on Application.platform. Several switches return fixed values in this
 * build.
 */
using UnityEngine;

// Build and platform switches of this build: a player build for PC and mobile.
public static class DeveloperCfg
{
    /// <summary>
    /// Player builds hide the mouse cursor through ShouldHideMouseCursor.
    /// </summary>
    public static bool mPlayerbuild = true;
    public static bool mTestMode = false;
    public static bool mBetaMode = false;
    public static bool mEventMode = false;
    public static bool mDRMFree = false;
    /// <summary>
    /// Any one of test, beta, event or mUT mode is enough to draw the build version.
    /// </summary>
    public static bool mUT = false;

    const int BUILD_VERSION_MAJOR = 1;
    const int BUILD_VERSION_MINOR = 1;
    // 2: the found words are stored encrypted (see SaveGameWrapper.MigrateStorage)
    const int STORAGE_VERSION = 2;

    public static int GetBuildVersionMajor()
    {
        return BUILD_VERSION_MAJOR;
    }

    public static int GetBuildVersionMinor()
    {
        return BUILD_VERSION_MINOR;
    }

    public static string GetBuildVersion()
    {
        // Gives "1.1" with the constants above.
        return BUILD_VERSION_MAJOR + "." + BUILD_VERSION_MINOR;
    }

    public static int GetStorageVersion()
    {
        return STORAGE_VERSION;
    }

    public static bool IsMobile()
    {
        // True only for the Android and iOS players; the editor and desktop players give false.
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool IsIOS()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool IsLinux()
    {
        return Application.platform == RuntimePlatform.LinuxPlayer;
    }

    public static bool IsOSX()
    {
        return Application.platform == RuntimePlatform.OSXPlayer;
    }

    public static bool IsPS4()
    {
        // Both console checks return false in this build.
        return false;
    }

    public static bool IsXBoxOne()
    {
        return false;
    }

    public static bool IsDRMFree()
    {
        return mDRMFree;
    }

    public static bool ShouldDrawBuildVersion()
    {
        return mTestMode || mBetaMode || mEventMode || mUT;
    }

    public static bool ShouldHideMouseCursor()
    {
        return mPlayerbuild;
    }

    /// <summary>
    /// These three switches are fixed to false here.
    /// </summary>
    public static bool ShouldQoutesBeAlwaysNotFound()
    {
        return false;
    }

    public static bool ShouldResetEverything()
    {
        return false;
    }

    public static bool ShouldSkipLogos()
    {
        return false;
    }

    // the word translations for Asian languages are not in this build (LanguageManager.GetAllWordTranslation gives none)
    public static bool ShouldUseAsiaTranslations()
    {
        return false;
    }
}
