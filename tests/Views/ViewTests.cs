using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CqsSensor;
using CQSView.Tests.Shared;
using Talrenix.Communications;
using Talrenix.Cqs.Library;
using Talrenix.PcControls;
using Xunit;

namespace CQSView.Tests.Views
{
    // Channel tabs, tile view and popup mode as a user runs them (jobs 7, 44-48), with devices on sensor stand-ins
    // reached as relay arguments reach them. (Xvfb has no window manager: a minimised window stays on the screen.)
    public class ViewTests : IDisposable
    {
        private readonly SensorServer _one = new SensorServer(0, 200), _two = new SensorServer(0, 200);
        private readonly CqsViewRun _run = new CqsViewRun();

        public ViewTests()
        {
            _one.Start();
            _two.Start();
        }

        public void Dispose()
        {
            Program.SocketRelayAutoConnectList.Clear();
            _run.Dispose();
            _one.Dispose();
            _two.Dispose();
        }

        /// <summary>
        /// Queues each sensor's address as a relay connect request and starts the devices on the UI
        /// thread. It then waits until every device is connected and every channel has both a run
        /// curve and channel settings, so later asserts see data that has been read.
        /// </summary>
        private void Connect(params SensorServer[] sensors)
        {
            foreach (var sensor in sensors)
                Program.SocketRelayAutoConnectList.Add(CommOps.GenerateServerConnectEventArgs("127.0.0.1:" + sensor.Port));
            _run.Ui(() => _run.Main.AutoStartDevices());
            _run.Until(() => Program.GetAllDeviceModels().All(m => m.Connected && m.Channels.All(c => c.Memory.RunCurve != null && c.Memory.ChannelSettings != null)), "results");
        }

        /// <summary>
        /// Not wrapped in Ui: every caller uses it inside a Ui block.
        /// </summary>
        private TabControl Tabs { get { return CqsViewRun.Field<TabControl>(_run.Main, "_tabChannels"); } }

        private Control[] Tiles()
        {
            return _run.Ui(() => CqsViewRun.Field<FlowLayoutPanel>(_run.Main, "_tableTiled").Controls.Cast<Control>().ToArray());
        }

        private static string Text(Control c, string label) { return CqsViewRun.Field<Label>(c, label).Text; }

        private static void Expand(MiniView mini) { CqsViewRun.Field<Button>(mini, "_btnExpand").PerformClick(); }

        private PopupForm[] Popups() { return _run.Ui(() => Program.FindPopups().Cast<PopupForm>().ToArray()); }

        [Fact]
        public void PickingATabMakesItsChannelCurrentAndTileViewShowsEachChannel()
        {
            _run.Run(() =>
            {
                Connect(_one);
                _run.Ui(() =>
                {
                    // Here the tab index equals the channel number: index 2 makes channel 2
                    // current.
                    Tabs.SelectedIndex = 2;
                    Assert.Equal(2, _run.Main.CurrentChannel.Number);
                    Assert.Contains("Channel 2", _run.Main.Text);
                    Assert.EndsWith("(127.0.0.1)", CqsViewRun.Field<ToolStripMenuItem>(_run.Main, "_tsConnectDevice").Text);
                    Assert.Equal("No Part Number", Text((Control)Tabs.SelectedTab.Tag, "_lblProfile"));
                    Tabs.SelectedIndex = 0;
                });
                var tiles = Tiles();
                // One sensor gives two channels, each shown as a TileContainer, and the first tile
                // holds two picture boxes.
                Assert.Equal(2, tiles.OfType<TileContainer>().Count());
                Assert.Equal(2, _run.Ui(() => CqsViewRun.All(tiles[0]).OfType<PictureBox>().Count()));
                // find 7: a tile's title is enabled while its channel has a part number
                _run.Ui(() => CqsViewRun.Field<CqsChannel>(tiles[0], "_channel").ProfileName = "PN-1");
                Assert.True(_run.Ui(() => CqsViewRun.Field<Label>(tiles[0], "_lblProfile").Enabled));
            });
        }

        [Fact]
        public void FromFourChannelsTileViewShowsMiniViewsWhoseExpandOpensTheirTab()
        {
            _run.Run(() =>
            {
                Connect(_one, _two);
                _run.Ui(() => Tabs.SelectedIndex = 0);
                var minis = Tiles().Cast<MiniView>().ToArray();
                // Two sensors give four channels, and their tiles are MiniViews, so the cast would
                // fail on any other control.
                Assert.Equal(4, minis.Length);
                _run.Ui(() => Expand(minis[2]));
                _run.Ui(() =>
                {
                    // Expanding the third mini view selects tab 3, one past its position in the
                    // tile list.
                    Assert.Equal(3, Tabs.SelectedIndex);
                    Assert.Same(minis[2].CqsChannel, _run.Main.CurrentChannel);
                });
            });
        }

        [Fact]
        public void StartupInPopupModeShowsTopMostPopupsThatKeepTheirPlaceAndExpandRestoresTheWindow()
        {
            _run.Run(() =>
            {
                // Set before Connect so the devices come up in popup mode, with two visible popups
                // for the sensor's two channels.
                _run.Ui(() => Program.Settings.AutoStartupPopupMode = true);
                Connect(_one);
                _run.Until(() => Program.FindPopups().Count(f => f.Visible) == 2, "popups");
                var popups = Popups();
                _run.Ui(() =>
                {
                    foreach (var popup in popups)
                    {
                        Assert.True(popup.TopMost);
                        Assert.False(popup.CanMove); // the operator lacks MovePopups
                        Assert.Equal("No Part Number", Text(popup.PopupControl.Control, "_lblProfile"));
                    }
                });
                foreach (var popup in popups) // the contact bar is painted against the limit
                    _run.Until(() => { popup.Refresh(); return Text(popup.PopupControl.Control, "_lblThreshLimit") == "10.0% Limit"; }, "bar");
                _run.Ui(() =>
                {
                    // The popup is moved before Expand, and the same position is checked once the
                    // popups are opened again.
                    popups[0].Location = new Point(300, 200);
                    Expand((MiniView)popups[0].PopupControl);
                });
                _run.Ui(() =>
                {
                    Assert.Equal(FormWindowState.Normal, _run.Main.WindowState);
                    Assert.Empty(Program.FindPopups());
                    Assert.False(Program.Settings.IsPopupModeEnabled);
                    // As admin, the popups opened again must be movable, unlike the operator's.
                    Program.User = Program.UserDatabase.GetUser("admin");
                });
                // Handler only posts the call, so the script then waits for the popups instead of
                // reading them at once.
                _run.Handler("OnSwitchToPopupMode");
                _run.Until(() => Program.FindPopups().Count() == 2, "popups again");
                _run.Ui(() =>
                {
                    Assert.Equal(new Point(300, 200), Program.FindPopups().First().Location);
                    Assert.True(Program.FindPopups().Cast<PopupForm>().All(p => p.CanMove));
                });
            });
        }
    }
}
