/*
 * Checks that an EventManager registers an IEventManager under ProgIds.Event in ComRegistry while
 * it lives and removes it on Dispose. Events raised on the manager and through the interface are
 * read back one at a time by GetEventCode, in the order raised.
 */
using Stubs;
using Talrenix.Cqs.Interop2;
using Xunit;

namespace CQSView.Tests.Cqs
{
    public class EventManagerTests
    {
        [Fact]
        public void OutsideProgramReadsTheEventsInOrder()
        {
            using (var manager = new EventManager())
            {
                var events = (IEventManager)ComRegistry.Get(ProgIds.Event);
                // The code read back differs from the one raised: DeviceConnected comes out as
                // DeviceAdded and NotAuthorized as UnAuthorizeAccess, and the text becomes
                // GetLastError.
                manager.TriggerEvent(EventCode.DeviceConnected, 4, 0, null);
                manager.TriggerEvent(EventCode.NotAuthorized, 0, 0, "not allowed");
                events.TriggerHeartBeat();

                Assert.Equal(3, events.EventCount);
                EventCode code; int id, channel;
                events.GetEventCode(out code, out id, out channel);
                Assert.Equal(EventCode.DeviceAdded, code);
                Assert.Equal(4, id);
                events.GetEventCode(out code, out id, out channel);
                Assert.Equal(EventCode.UnAuthorizeAccess, code);
                Assert.Equal("not allowed", events.GetLastError());
                events.GetEventCode(out code, out id, out channel);
                Assert.Equal(EventCode.HeartBeat, code);
                // Once the three events are read, the queue is empty and GetEventCode gives None.
                events.GetEventCode(out code, out id, out channel);
                Assert.Equal(EventCode.None, code);
            }
            Assert.Null(ComRegistry.Get(ProgIds.Event));
        }
    }
}
