/*
 * Routes screen size and saving through a platform check. The platform check returns false, and
 * every query resets staticPlatformType to undefined, so ScreenSize gives the real screen size in
 * pixels and SavePlayerPrefs saves through SaveGameWrapper.
 */
using UnityEngine;

namespace myClasses
{
    public class PlatformIndependant
    {
        public enum PlatformType
        {
            undefined,
            pc,
            nintendo
        }

        public static PlatformType staticPlatformType = PlatformType.undefined;

        public static Vector2 ScreenSize
        {
            get
            {
                if(PlatformIndependant.RunsOnNintendoPlatform())
                {
                    // This branch reports (1, 1) instead of pixel dimensions.
                    return Vector2.one;
                }
                else
                {
                    return new Vector2(Screen.width, Screen.height);
                }
            }
        }

        public static void SavePlayerPrefs()
        {
            if(PlatformIndependant.RunsOnNintendoPlatform())
            {
            }
            else
            {
                SaveGameWrapper.getInstance().SaveGameStorage();
            }
        }

        private static void SetPlatformTypeIfUndefined()
        {
            // Sets undefined unconditionally, so RunsOnPcPlatform compares undefined with pc and
            // returns false.
            PlatformIndependant.staticPlatformType = PlatformType.undefined;
        }
        public static bool RunsOnNintendoPlatform()
        {
            SetPlatformTypeIfUndefined();
            return false;
        }

        public static bool RunsOnPcPlatform()
        {
            SetPlatformTypeIfUndefined();
            return PlatformIndependant.staticPlatformType == PlatformType.pc;
        }

    }
}
