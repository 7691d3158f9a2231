using System.IO;
using System.Linq;
using System.Windows.Forms;
using CqsSensor;
using CQSView.Tests.Shared;
using Talrenix.Cqs.Library;
using Talrenix.Cqs.Protocol;
using Xunit;

namespace CQSView.Tests.Settings
{
    public class ProfileLoadModeTests
    {
        // Job 32: in Load mode, Apply writes the chosen part number straight to the current channel of the device.
        [Fact]
        public void LoadModeWritesThePartNumberToTheDevice()
        {
            using (var sensor = new SensorServer(0, 200))
            using (var run = new CqsViewRun())
            {
                sensor.Start();
                run.Run(() =>
                {
                    var model = run.Connect(sensor.Port);

                    var cs = model.Channels[0].Memory.ChannelSettings.Clone();
                    cs.ThresholdLimit = 321;
                    Program.Settings.ProfileFolder = Path.Combine(run.Data, "parts");
                    Directory.CreateDirectory(Program.Settings.ProfileFolder);
                    Assert.True(CqsFiles.SaveSettings(Path.Combine(Program.Settings.ProfileFolder, "PN-32.settings"), cs, model.Memory.DeviceSettings));

                    run.Post(() => { using (var form = new ProfileSelectionForm(run.Main, ".settings", ProfileMode.Load)) form.ShowDialog(); });
                    var pick = run.Dialog("ProfileSelectionForm"); // Apply asks and tells before the form closes
                    pick.BeginInvoke(new MethodInvoker(() => CqsViewRun.All(pick).OfType<Button>().First(b => b.Text == "Apply").PerformClick()));
                    run.Click(run.Dialog("MessageBoxForm"), "Yes");
                    run.Click(run.Dialog("MessageBoxForm"), "OK");

                    Assert.Equal(321u, CqsViewRun.Device<ChannelSettingsResponse>(model, InstructionGenerator.ReadChannelSettings(1)).Settings.ThresholdLimit);
                });
            }
        }
    }
}
