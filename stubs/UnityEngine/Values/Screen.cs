// Stand-in for UnityEngine.Screen, SystemInfo and QualitySettings (Unity engine): the window's size
// (settable with SetResolution, as a player window), the machine's description and the vSync setting.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Screen
    {
        static int screenWidth = 1024;
        static int screenHeight = 768;

        public static int width
        {
            get { return screenWidth; }
        }

        public static int height
        {
            get { return screenHeight; }
        }

        public static float dpi
        {
            // Fixed at 96, unlike Unity, which reports the display's DPI or 0 if unknown.
            get { return 96f; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Applies at once and ignores fullscreen; Unity applies it after the frame.
            screenWidth = width;
            screenHeight = height;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get
            {
                const string productName = "/sys/class/dmi/id/product_name";
                try
                {
                    if (File.Exists(productName))
                    {
                        string model = File.ReadAllText(productName).Trim();
                        if (model.Length > 0)
                            return model;
                    }
                }
                catch (Exception)
                {
                }
                return Environment.MachineName;
            }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }
}
