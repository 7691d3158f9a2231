/*
 * Saves CqsRegistry objects under fixed device ids and reads them back through fresh instances.
 * Because the saves persist, each test deletes what it saved, in finally or at its end. The ids
 * 9371 to 9373 differ from the other tests' ids so the files do not clash.
 */
using System.Drawing;
using System.Net;
using Talrenix.Communications;
using Talrenix.Cqs.Library;
using Talrenix.Utilities;
using Xunit;

namespace CQSView.Tests.Cqs
{
    public class CqsRegistryTests
    {
        [Fact]
        public void SavedRegistryKeepsNamesPathsAndAutoConnect()
        {
            var reg = new CqsRegistry(9371);
            reg.ProfilePath = "part.settings";
            reg.LogPath = "run.cqs";
            reg.ChannelSettings.Add(new CQSChannelRegistry { Name = "Press A", PopupLocation = new Point(10, 20), PopupSize = new Size(300, 200) });
            reg.ChannelSettings.Add(new CQSChannelRegistry { Name = "Press B" });
            // SetRegistry copies the connection into the registry's AC settings; the third
            // argument, true, comes back as AC.Enabled.
            XmlSettings.SetRegistry(reg, new ConnectEventArgs(ConnectionType.SocketRelay,
                new ConnectionInfo(IPAddress.Loopback, 5121) { DeviceNumber = 3 }, true));
            reg.Save();
            try
            {
                var back = new CqsRegistry(9371);
                // Reload reads the saved file into the new instance, so every value below must
                // have passed through Save.
                back.Reload();

                Assert.Equal("part.settings", back.ProfilePath);
                Assert.Equal("run.cqs", back.LogPath);
                Assert.Equal(new[] { "Press A", "Press B" }, back.ChannelSettings.ConvertAll(c => c.Name));
                // Only the first channel was given a popup location and size.
                Assert.Equal(new Point(10, 20), back.ChannelSettings[0].PopupLocation);
                Assert.Equal(new Size(300, 200), back.ChannelSettings[0].PopupSize);
                Assert.True(back.AC.Enabled);
                // The connection type is stored as its int value.
                Assert.Equal((int)ConnectionType.SocketRelay, back.AC.ConnectionType);
                Assert.Equal("127.0.0.1", back.AC.IPAddress);
                Assert.Equal(5121, back.AC.TcpPort);
                Assert.Equal(3, back.AC.DeviceNumber);
            }
            finally
            {
                reg.Delete();
            }
        }

        [Fact]
        public void DeviceIdsListTheSavedDevicesUntilDeleted()
        {
            var a = new CqsRegistry(9372);
            var b = new CqsRegistry(9373);
            a.Save();
            b.Save();

            Assert.Contains(9372, CqsRegistry.GetDeviceIds());
            Assert.Contains(9373, CqsRegistry.GetDeviceIds());

            a.Delete();
            // GetDeviceIds lists only saved registries, so after Delete the id is gone.
            b.Delete();
            Assert.DoesNotContain(9372, CqsRegistry.GetDeviceIds());
        }
    }
}
