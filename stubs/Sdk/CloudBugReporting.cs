// Stand-in for Unity Cloud Bug Reporting (Unity.Cloud.BugReporting, Unity.Cloud.BugReporting.Plugin and the
// sample's BugReportingState): reports are made from the app's data (device metadata, blank screenshots of the
// screen's size); sending writes the report as JSON under Application.persistentDataPath/BugReports and answers
// success, or failure when a test sets UnityBugReporting.FailSendsForTests. Like the SDK, callbacks run on the
// client's Update, which UnityBugReportingUpdater drives once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using UnityEngine;

public enum BugReportingState
{
    Idle,
    CreatingBugReport,
    ShowingForm,
    SubmittingForm
}

namespace Unity.Cloud.BugReporting
{
    public class BugReportNamedValue
    {
        public BugReportNamedValue()
        {
        }

        public BugReportNamedValue(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class BugReportScreenshot
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int FrameNumber { get; set; }
        public string DataBase64 { get; set; }
    }

    public class BugReport
    {
        public BugReport()
        {
            DeviceMetadata = new List<BugReportNamedValue>();
            Dimensions = new List<BugReportNamedValue>();
            Fields = new List<BugReportNamedValue>();
            Screenshots = new List<BugReportScreenshot>();
        }

        public string Identifier { get; set; }
        public DateTime Timestamp { get; set; }
        public string Summary { get; set; }
        public List<BugReportNamedValue> DeviceMetadata { get; set; }
        public List<BugReportNamedValue> Dimensions { get; set; }
        public List<BugReportNamedValue> Fields { get; set; }
        public List<BugReportScreenshot> Screenshots { get; set; }
        public BugReportScreenshot Thumbnail { get; set; }
    }
}

namespace Unity.Cloud.BugReporting.Plugin
{
    public class BugReportingClient
    {
        private readonly List<Action> pendingCallbacks = new List<Action>();
        private readonly List<Action> pendingScreenshots = new List<Action>();
        private readonly List<BugReportScreenshot> screenshots = new List<BugReportScreenshot>();
        private int frameNumber;

        public bool IsSelfReporting { get; set; }
        public bool SendEventsToAnalytics { get; set; }

        // Takes a (blank) screenshot of the screen, fitted into the maximum size, at the end of the frame.
        public void TakeScreenshot(int maximumWidth, int maximumHeight, Action<BugReportScreenshot> callback)
        {
            pendingScreenshots.Add(() =>
            {
                BugReportScreenshot screenshot = Screenshot(maximumWidth, maximumHeight);
                screenshots.Add(screenshot);
                callback(screenshot);
            });
        }

        public void CreateBugReport(Action<BugReport> callback)
        {
            BugReport report = new BugReport();
            report.Identifier = Guid.NewGuid().ToString();
            report.Timestamp = DateTime.UtcNow;
            report.DeviceMetadata.Add(new BugReportNamedValue("BundleIdentifier", Application.identifier));
            report.DeviceMetadata.Add(new BugReportNamedValue("Platform", Application.platform.ToString()));
            report.DeviceMetadata.Add(new BugReportNamedValue("Version", Application.version));
            report.DeviceMetadata.Add(new BugReportNamedValue("ScreenWidth", Screen.width.ToString()));
            report.DeviceMetadata.Add(new BugReportNamedValue("ScreenHeight", Screen.height.ToString()));
            report.Screenshots.AddRange(screenshots);
            report.Thumbnail = Screenshot(512, 512);
            pendingCallbacks.Add(() => callback(report));
        }

        public void SendBugReport(BugReport bugReport, Action<bool, BugReport> callback)
        {
            SendBugReport(bugReport, null, callback);
        }

        public void SendBugReport(BugReport bugReport, Action<float, float> progressCallback, Action<bool, BugReport> callback)
        {
            pendingCallbacks.Add(() =>
            {
                bool success = !UnityBugReporting.FailSendsForTests;
                if (success)
                {
                    string folder = Path.Combine(Application.persistentDataPath, "BugReports");
                    Directory.CreateDirectory(folder);
                    JsonSerializerOptions options = new JsonSerializerOptions();
                    options.WriteIndented = true;
                    File.WriteAllText(Path.Combine(folder, bugReport.Identifier + ".json"), JsonSerializer.Serialize(bugReport, options));
                }
                // Progress is reported once, as 1.0 of 1.0 after the write. The SDK reports upload
                // progress while it is sending.
                if (progressCallback != null)
                {
                    progressCallback(1.0f, 1.0f);
                }
                callback(success, bugReport);
            });
        }

        // Once a frame: answers what is pending.
        public void Update()
        {
            frameNumber++;
            Run(pendingCallbacks);
        }

        // At the end of a frame: takes the screenshots asked for.
        public void UpdateOnEndOfFrame()
        {
            Run(pendingScreenshots);
        }

        private static void Run(List<Action> actions)
        {
            Action[] due = actions.ToArray();
            actions.Clear();
            foreach (Action action in due)
            {
                action();
            }
        }

        private BugReportScreenshot Screenshot(int maximumWidth, int maximumHeight)
        {
            int width = Math.Max(1, Screen.width);
            int height = Math.Max(1, Screen.height);
            float scale = Math.Min(1.0f, Math.Min((float)maximumWidth / width, (float)maximumHeight / height));
            BugReportScreenshot screenshot = new BugReportScreenshot();
            screenshot.Width = Math.Max(1, (int)(width * scale));
            screenshot.Height = Math.Max(1, (int)(height * scale));
            screenshot.FrameNumber = frameNumber;
            screenshot.DataBase64 = Convert.ToBase64String(BlankPng(screenshot.Width, screenshot.Height));
            return screenshot;
        }

        // A black, opaque RGB PNG of the given size.
        private static byte[] BlankPng(int width, int height)
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + 3 * width];
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[12 + data.Length];
            BigEndian(chunk, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= chunk[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            BigEndian(chunk, 8 + data.Length, crc ^ 0xFFFFFFFF);
            png.Write(chunk, 0, chunk.Length);
        }

        private static void BigEndian(byte[] bytes, int index, uint value)
        {
            bytes[index] = (byte)(value >> 24);
            bytes[index + 1] = (byte)(value >> 16);
            bytes[index + 2] = (byte)(value >> 8);
            bytes[index + 3] = (byte)value;
        }
    }

    public static class UnityBugReporting
    {
        private static BugReportingClient currentClient;

        // Set only by a test: sending a report fails (as with no network).
        public static bool FailSendsForTests { get; set; }

        public static BugReportingClient CurrentClient
        {
            get
            {
                if (currentClient == null)
                {
                    Configure();
                }
                return currentClient;
            }
        }

        public static void Configure()
        {
            currentClient = new BugReportingClient();
        }
    }

    // Drives the client once a frame: Update, then UpdateOnEndOfFrame after the frame ends.
    public class UnityBugReportingUpdater : IEnumerator
    {
        private int step;

        public object Current { get; private set; }

        public bool MoveNext()
        {
            if (step == 0)
            {
                UnityBugReporting.CurrentClient.Update();
                Current = null;
                step = 1;
                return true;
            }
            if (step == 1)
            {
                Current = new WaitForEndOfFrame();
                step = 2;
                return true;
            }
            if (step == 2)
            {
                UnityBugReporting.CurrentClient.UpdateOnEndOfFrame();
                Current = null;
                step = 3;
                return false;
            }
            return false;
        }

        public void Reset()
        {
            step = 0;
        }
    }
}
