/*
 * Drives the summary, setting, progress and password forms directly, without MainForm: each form
 * is hosted in a plain window and worked through its named controls. TestData supplies per-test
 * USB and serial logger data. The constructor gives the USB data a device state, a shadow count,
 * the travel number flag and an alarm status text, so the summary labels have values to show. The
 * helpers find a control by name, click buttons, and answer the message boxes a click opens while
 * collecting their captions. Events raised by the forms are recorded into lists and compared
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Forms.Misc;
using LanroVel.Models;
using LanroVel.Utils;
using Xunit;

namespace LanroVel.Tests
{
    /// <summary>
    /// The device screens through their own controls, as MainForm shows them.
    /// </summary>
    public class DeviceScreenTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so changes to these two data sets stay within
        /// one test. Static state in Public is shared between tests, which is why tests reset it.
        /// </summary>
        private readonly USBParameters usb = TestData.Logger<USBParameters>("U3003", ModelType.ET8TH, "ET8TH");
        private readonly COMParameters com = TestData.Logger<COMParameters>("C4004", ModelType.RC4HA, "RC-4HA");

        public DeviceScreenTests()
        {
            usb.DeviceStateValue = 7;
            usb.ShadowNumber = 3;
            usb.TravelNumAvailable = true;
            // lblUpperLimitTemp0Status must start with this text in the summary test.
            usb.AlarmStatusUpTempDesc[0] = "报警";
        }

        /// <summary>
        /// Shows an embedded form inside a window, as MainForm's container holds it.
        /// </summary>
        private static Form Host(Form embedded)
        {
            var host = new Form();
            // Controls.Add throws for a top-level form. This works only for forms that already set
            // TopLevel to false, as the summary test checks. Disposing the host disposes the
            // embedded form with it.
            host.Controls.Add(embedded);
            embedded.Show();
            host.Show();
            return host;
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            // Single fails when the name is missing or found more than once, so each lookup also
            // checks that the name is unique in the control tree.
            return (T)root.Controls.Find(name, true).Single();
        }

        private static void Click(Control root, string name)
        {
            Find<Button>(root, name).PerformClick();
        }

        /// <summary>
        /// Runs action and answers each message box it opens with result; returns the boxes'
        /// captions.
        /// </summary>
        private static List<string> Answering(DialogResult result, Action action)
        {
            var captions = new List<string>();
            // A Windows Forms timer ticks on the UI thread and keeps ticking inside the modal loop
            // of a box that action opens. The box can therefore be answered while action is still
            // blocked on it.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Message boxes here are forms whose type is named MessageBoxForm, which is why
                // Application.OpenForms lists them. ToList takes a copy, so answering boxes does
                // not change the sequence during the loop.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    captions.Add(box.Text);
                    box.DialogResult = result;
                }
            };
            timer.Start();
            // The timer is disposed even when action throws, so it cannot answer boxes opened by a
            // later step.
            try { action(); }
            finally { timer.Dispose(); }
            return captions;
        }

        [Fact]
        public void SummaryFormsShowUsbAndComLoggerValues()
        {
            var usbForm = new Forms.Summary.USB.LogEt8TH(usb);
            var comForm = new Forms.Summary.COM.Rc4HA(com);
            using (Host(usbForm))
            using (Host(comForm))
            {
                Assert.False(usbForm.TopLevel);
                Assert.Equal("U3003", Find<Label>(usbForm, "lblSerialNum").Text);
                Assert.Equal("C4004", Find<Label>(comForm, "lblSerialNum").Text);
                // The serial logger's interval of 60, as the refusal test checks, is shown as 1分.
                Assert.Equal("1分", Find<Label>(comForm, "lblIntervalDesc").Text);
                Assert.StartsWith("8.0℃", Find<Label>(usbForm, "lblUpperLimitTemp0").Text);
                Assert.StartsWith("报警", Find<Label>(usbForm, "lblUpperLimitTemp0Status").Text);
                Assert.StartsWith("80.0%RH", Find<Label>(comForm, "lblUpperLimitHumi0").Text);
                Assert.Equal("记录中", Find<Label>(usbForm, "lblDeviceState").Text);
                Assert.Equal("7", Find<Label>(usbForm, "lblTravelNum").Text);
                // not available on these models: not shown
                Assert.Empty(comForm.Controls.Find("lblTravelNum", true));
                Assert.Empty(usbForm.Controls.Find("lblTimeZoneDesc", true));
                Assert.Empty(comForm.Controls.Find("lblDeviceState", true));
            }
        }

        [Fact]
        public void SummaryButtonsRaiseTheirEvents()
        {
            var raised = new List<string>();
            var form = new Forms.Summary.USB.Tlog100(usb);
            form.EShowSetParameter += p => raised.Add("set " + p.SerialNum);
            form.ESetStop += p => raised.Add("stop " + p.SerialNum);
            form.QuickFormat += (p, mode) => raised.Add("format " + mode);
            // The handler reads the static flag at the moment the event fires. The expected True
            // therefore shows that the click sets Public.IsDownloadShadowData before it raises
            // EDownloadShadowData.
            form.EDownloadShadowData += p => raised.Add("shadow " + Public.IsDownloadShadowData);
            using (Host(form))
            {
                Click(form, "btnSetParameter");
                Click(form, "btnStop");
                // Exactly one confirmation box opens for each click. Cancelling it raises no
                // QuickFormat event, and confirming it raises one with mode 1, so only one format
                // entry is expected.
                Assert.Single(Answering(DialogResult.Cancel, () => Click(form, "btnQuickFormat")));
                Assert.Single(Answering(DialogResult.OK, () => Click(form, "btnQuickFormat")));
                Click(form, "btnShadowData");
            }
            Assert.Equal(new[] { "set U3003", "stop U3003", "format 1", "shadow True" }, raised);
            // The static flag is reset so later tests in the process start from false.
            Public.IsDownloadShadowData = false;

            // With CanSet false the set button is still present but disabled, while this model has
            // no shadow button at all.
            com.CanSet = false;
            using (var comForm = new Forms.Summary.COM.Rc5(com))
            {
                Assert.False(Find<Button>(comForm, "btnSetParameter").Enabled);
                Assert.Empty(comForm.Controls.Find("btnShadowData", true));
            }
        }

        [Fact]
        public void SettingFormsRaiseTheEditedIntervalAndUpperLimitWithModeZero()
        {
            // The USB logger's alarm mode is set to 2, yet each form must raise mode 0, as the
            // Item2 check shows.
            usb.AlarmModeTempValue = 2;
            var forms = new Forms.Setting.Sheet[] { new Forms.Setting.USB.LogET1(usb), new Forms.Setting.COM.Gsp6(com) };
            foreach (var form in forms)
            {
                var raised = new List<Tuple<Parameters, int>>();
                form.EShowSetParameters += (p, mode) => raised.Add(Tuple.Create(p, mode));
                using (Host(form))
                {
                    // btnSave parses these texts: 300 becomes IntervalValue and 10.5 becomes the
                    // level-0 upper temperature limit of the raised data set.
                    Find<TextBox>(form, "txtInterval").Text = "300";
                    Find<TextBox>(form, "txtUpperTemp0").Text = "10.5";
                    Click(form, "btnSave");
                }
                var set = raised.Single();
                Assert.Equal(0, set.Item2);
                Assert.Equal(300, set.Item1.IntervalValue);
                Assert.Equal(10.5f, set.Item1.UpperLimitTempValue[0]);
            }
            // the levels of a three-level logger left empty stay unset
            Assert.Equal(Public.UnsedUpperSensor1(usb), usb.UpperLimitTempValue[2]);
        }

        [Fact]
        public void SettingFormsRefuseAnEmptyOrMalformedEntryWithAWarningAndNoEvent()
        {
            // Each entry is tried on a fresh form, so only one box at a time holds a bad value and
            // every other field keeps its valid default.
            var entries = new[]
            {
                new[] { "txtInterval", "" },
                new[] { "txtInterval", "1m" },
                new[] { "txtInterval", "0" },
                new[] { "txtUpperTemp0", "1.5" },     // not above the lower limit 2.0
                new[] { "txtUpperHumi0", "120" },     // past 100 %RH
                new[] { "txtSerialNum", "C-4004" },
            };
            foreach (var entry in entries)
            {
                var form = new Forms.Setting.COM.Rc4(com);
                bool raised = false;
                form.EShowSetParameters += (p, mode) => raised = true;
                using (Host(form))
                {
                    Find<TextBox>(form, entry[0]).Text = entry[1];
                    // Each bad entry must open exactly one box captioned 警告.
                    Assert.Equal(new[] { "警告" }, Answering(DialogResult.OK, () => Click(form, "btnSave")));
                }
                Assert.False(raised, entry[0] + "=" + entry[1]);
                // The source data set keeps its interval and serial number, so a refused save has
                // applied none of the edits.
                Assert.Equal(60, com.IntervalValue);
                Assert.Equal("C4004", com.SerialNum);
            }
        }

        [Fact]
        public void ProgressDialogMovesWithProgressFromAnotherThreadAndCancelRaisesItsEvent()
        {
            using (var dialog = new DownloadProgress())
            {
                bool cancelled = false;
                dialog.EDownloadCancel += () => cancelled = true;
                dialog.Show();
                // Progress is called off the UI thread. The loop below pumps messages instead of
                // calling Join, so anything the dialog hands back to the UI thread can run while
                // that thread is alive.
                var monitor = new Thread(() => dialog.Progress(30, 120, ""));
                monitor.Start();
                while (monitor.IsAlive)
                    Application.DoEvents();
                var bar = Find<ProgressBar>(dialog, "pbarProgress");
                // Maximum 120 and value 30 come straight from the two numbers passed to Progress.
                Assert.Equal(120, bar.Maximum);
                Assert.Equal(30, bar.Value);
                Click(dialog, "btnCancel");
                Assert.True(cancelled);
            }
        }

        [Fact]
        public void PasswordDialogAcceptsTheRightPasswordAndRefusesAWrongOne()
        {
            using (var dialog = new PasswordInput("请输入设备密码", "123456", Actions.DOWNLOAD_DATA))
            {
                dialog.Show();
                Find<TextBox>(dialog, "txtPassword").Text = "654321";
                // A wrong password opens one 警告 box and leaves DialogResult other than OK, so the
                // dialog stays open for another try.
                Assert.Equal(new[] { "警告" }, Answering(DialogResult.OK, () => Click(dialog, "btnOK")));
                Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
                Find<TextBox>(dialog, "txtPassword").Text = "123456";
                Click(dialog, "btnOK");
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
            using (var dialog = new PasswordInput("请输入设备密码", "123456", Actions.CONFIGURE_DEVICE))
            {
                dialog.Show();
                // Cancel sets DialogResult to Cancel, here with a different action passed in.
                Click(dialog, "btnCancel");
                Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
            }
        }
    }
}
