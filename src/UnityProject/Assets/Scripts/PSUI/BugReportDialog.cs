/*
 * Runs a bug report form on the Unity Cloud Bug Reporting client. Start configures the client and
 * builds a report in advance; CreateBugReport fills CurrentBugReport asynchronously, and
 * SubmitBugReport later copies the form text and a fixed set of player and purchase values into
 * that report's fields before sending it. The isCreatingBugReport and isSubmitting flags, together
 * with whether CurrentBugReport is set, give the State property and block overlapping calls.
 * Update pushes inspector settings into the client every frame and keeps the bug reporting updater
 * coroutine running.
 */
using System;
using System.IO;
using Unity.Cloud.BugReporting;
using Unity.Cloud.BugReporting.Plugin;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Ixlaria
{
    public class BugReportDialog : MonoBehaviour
    {
        public Button BugReportButton;
        public UnityEvent BugReportSubmitting = new UnityEvent();
        public InputField DescriptionInput;
        /// <summary>
        /// True from the start of CreateBugReport until its callback stores the report; while true,
        /// further CreateBugReport calls return at once.
        /// </summary>
        bool isCreatingBugReport;
        public bool IsSelfReporting;
        /// <summary>
        /// Set when a send starts and cleared in the send callback whether it succeeded or not, so
        /// a failed report can be submitted again.
        /// </summary>
        bool isSubmitting;
        public bool SendEventsToAnalytics;
        public Image SubmittingPopup;
        public InputField SummaryInput;
        public Image ThumbnailViewer;

        /// <summary>
        /// One enumerator instance is reset and restarted by Update every frame rather than
        /// creating a new one each time.
        /// </summary>
        UnityBugReportingUpdater unityBugReportingUpdater = new UnityBugReportingUpdater();

        public BugReport CurrentBugReport { get; private set; }

        /// <summary>
        /// Derived from the report and the two flags. With a report present, isSubmitting picks
        /// SubmittingForm over ShowingForm. With no report, isCreatingBugReport gives
        /// CreatingBugReport, and otherwise the state is Idle.
        /// </summary>
        public BugReportingState State
        {
            get
            {
                if (CurrentBugReport != null)
                {
                    if (this.isSubmitting)
                        return BugReportingState.SubmittingForm;

                    return BugReportingState.ShowingForm;
                }

                if (this.isCreatingBugReport)
                    return BugReportingState.CreatingBugReport;

                return BugReportingState.Idle;
            }
        }

        void Start()
        {
            // An EventSystem with a StandaloneInputModule is added only if the scene has none,
            // because the form's buttons and input fields get no input without one.
            if (Application.isPlaying)
            {
                var eventSystem = FindObjectOfType<UnityEngine.EventSystems.EventSystem>();
                if (eventSystem == null)
                {
                    var go = new GameObject("EventSystem");
                    go.AddComponent<UnityEngine.EventSystems.EventSystem>();
                    go.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
                }
            }

            // The client must be configured before CurrentClient is used below.
            UnityBugReporting.Configure();

            // Pre-generate a bug report.
            CreateBugReport();
        }

        public void OnSubmit()
        {
            SubmitBugReport();
        }

        public void CreateBugReport()
        {
            if (this.isCreatingBugReport) return;
                this.isCreatingBugReport = true;

            Debug.Log("isCreatingBugreport " + this.isCreatingBugReport);

            // Both screenshot requests pass callbacks that ignore their result.
            UnityBugReporting.CurrentClient.TakeScreenshot(2048, 2048, s => { });
            UnityBugReporting.CurrentClient.TakeScreenshot(512, 512, s => { });

            UnityBugReporting.CurrentClient.CreateBugReport(
                br => {
                    string platformName = "Unknown";
                    string version = "0.0";

                    // If a name appears more than once, the last match wins. For example, Platform
                    // "Android" and Version "1.2" give the dimension "Android.1.2". If neither is
                    // present, the dimension is "Unknown.0.0".
                    foreach(var nameValue in br.DeviceMetadata)
                    {
                        if(nameValue.Name == "Platform")
                        {
                            platformName = nameValue.Value;
                        }

                        if(nameValue.Name == "Version")
                        {
                            version = nameValue.Value;
                        }
                    }
                    br.Dimensions.Add(new BugReportNamedValue("Platform.Version", string.Format("{0}.{1}", platformName, version)));
                    this.CurrentBugReport = br;
                    // The flag is cleared only after the report is stored, so State moves straight
                    // from CreatingBugReport to ShowingForm.
                    this.isCreatingBugReport = false;
                    this.SetThumbnail(br);
                }
            );
        }

        public bool IsSubmitting()
        {
            return isSubmitting;
        }

        /// <summary>
        /// Decodes the report's base64 PNG thumbnail into a texture and shows it as a sprite with
        /// its pivot at the centre. Nothing happens if there is no report or no viewer is assigned.
        /// </summary>
        void SetThumbnail(BugReport bugReport)
        {
            if (bugReport != null && ThumbnailViewer != null)
            {
                var pngData = Convert.FromBase64String(bugReport.Thumbnail.DataBase64);
                // The 1x1 size is only a placeholder; LoadImage resizes the texture to the PNG's
                // own dimensions.
                var tex = new Texture2D(1, 1);
                tex.LoadImage(pngData);
                ThumbnailViewer.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                ThumbnailViewer.preserveAspect = true;
            }
        }

        /// <summary>
        /// Dropping the report makes State Idle, unless a new report is being created, and makes
        /// SubmitBugReport a no-op until CreateBugReport runs again.
        /// </summary>
        public void CancelBugReport()
        {
            CurrentBugReport = null;
            ClearForm();
        }

        /// <summary>
        /// Both input fields must be assigned here; unlike SubmitBugReport, this method does not
        /// check them for null.
        /// </summary>
        void ClearForm()
        {
            this.SummaryInput.text = null;
            this.DescriptionInput.text = null;
        }

        void SubmitBugReport()
        {
            // Blocks a second send while one is in flight, and blocks sending when no report has
            // been created yet.
            if (this.isSubmitting || CurrentBugReport == null)
            {
                return;
            }

            isSubmitting = true;
            // a report sent again after a failure gets its fields once
            CurrentBugReport.Fields.Clear();

            if (SummaryInput != null)
            {
                CurrentBugReport.Summary = SummaryInput.text;
            }

            if (DescriptionInput != null)
            {
                var descriptionFieldValue = new BugReportNamedValue();
                descriptionFieldValue.Name = "Description";
                descriptionFieldValue.Value = DescriptionInput.text;
                CurrentBugReport.Fields.Add(descriptionFieldValue);
            }

            // Sent as an empty string when no "user_id" preference is stored.
            var userId = string.Empty;
            if (PlayerPrefs.HasKey("user_id"))
            {
                userId = PlayerPrefs.GetString("user_id");
            }

            AddNamedValue("User ID", userId);
            AddNamedValue("Bundle", PSApplication.bundleId);
            AddNamedValue("Build", PSApplication.buildNumber);
            AddNamedValue("Session", PSApplication.GetSessionCount().ToString());
            AddNamedValue("Day", PSApplication.GetDaysSinceInstall().ToString());
            AddNamedValue("XP", PSApplication.GetXp().ToString());
            AddNamedValue("Payer", PSApplication.IsPayer().ToString());
            AddNamedValue("purchase_max", PSPurchaseManager.GetPurchaseMax().ToString());
            AddNamedValue("purchase_total_amount", PSPurchaseManager.GetPurchaseTotalAmount().ToString());
            AddNamedValue("purchase_total_count", PSPurchaseManager.GetPurchaseTotalCount().ToString());
            AddNamedValue("purchase_average", PSPurchaseManager.GetPurchaseAverage().ToString());

            // Listeners are invoked after all fields are filled but before the upload starts.
            RaiseBugReportSubmitting();

            UnityBugReporting.CurrentClient.SendBugReport(this.CurrentBugReport, (success, br) =>
            {
                // On success, the dialog closes and the same summary and description text is
                // passed on to the support email. On failure, an error dialog asks the player to
                // retry, and CurrentBugReport is kept for that retry.
                if (success)
                {
                    PSUIManager.Instance.CloseDialog(this.gameObject);
                    SupportManager.Instance.SendSupportEmail(DescriptionInput.text, SummaryInput.text);
                }
                else
                {
                    var failureDialog = PSUIManager.Instance.OpenCustomDialog<TapjoyAwardDialog>();
                    failureDialog.titleLabel.text = "Send Failure";
                    failureDialog.summaryLabel.text = "Please check your network connection and try again";
                }

                this.isSubmitting = false;
            }
            );
        }

        /// <summary>
        /// Appends one name/value pair to the current report's fields. Callers must have a non-null
        /// CurrentBugReport; SubmitBugReport checks this before its first call.
        /// </summary>
        void AddNamedValue(string name, string value)
        {
            var nameValue = new BugReportNamedValue();
            nameValue.Name = name;
            nameValue.Value = value;
            this.CurrentBugReport.Fields.Add(nameValue);
        }

        void Update()
        {
            // The inspector values are copied to the client on every frame, so changes made at
            // runtime take effect on the next frame.
            UnityBugReporting.CurrentClient.IsSelfReporting = IsSelfReporting;
            UnityBugReporting.CurrentClient.SendEventsToAnalytics = SendEventsToAnalytics;

            if (SubmittingPopup != null)
            {
                // The popup is visible only while State is SubmittingForm, which means between the
                // send starting and its callback running.
                SubmittingPopup.enabled = State == BugReportingState.SubmittingForm;
            }

            unityBugReportingUpdater.Reset();
            StartCoroutine(unityBugReportingUpdater);
        }

        /// <summary>
        /// Virtual so a subclass can change the notification. The null check covers the public
        /// event field being cleared from outside.
        /// </summary>
        protected virtual void RaiseBugReportSubmitting()
        {
            if (BugReportSubmitting != null)
            {
                BugReportSubmitting.Invoke();
            }
        }
    }
}
