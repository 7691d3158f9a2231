/*
 * Checks CqsUser privileges two ways: they survive the trip through GenerateString and
 * GenerateUser, and the static PreviousGetIndex records the privilege read last.
 */
using Talrenix.Cqs.Library;
using Xunit;

namespace CQSView.Tests.Cqs
{
    public class CqsUserTests
    {
        [Fact]
        public void PrivilegesSurviveTheSecurityColumn()
        {
            var user = new CqsUser { Username = "anna", Password = "secret", Counters = true, MovePopups = true, SysemTray = true };

            // The array stands in for a stored user row: name, password, then the security column
            // that GenerateString writes.
            var back = CqsUser.GenerateUser(new object[] { user.Username, user.Password, user.GenerateString() });

            Assert.Equal("anna", back.Username);
            Assert.Equal("secret", back.Password);
            Assert.True(back.Counters && back.MovePopups && back.SysemTray);
            // Every privilege that was not set must read back false.
            Assert.False(back.Configuration || back.Realtime || back.Profiler || back.ResetDefaults || back.Autogen
                || back.Connection || back.ProgramOptions || back.SPCGrossAdj);
        }

        [Fact]
        public void RefusedCheckIsRepeatedWithThePrivilegeReadLast()
        {
            var oper = new CqsUser();
            // A new user lacks Connection, and reading it records Connection in PreviousGetIndex,
            // so the refused check can be repeated for another user such as the admin from
            // GenerateAdmin.
            Assert.False(oper.Connection);

            Assert.Equal(CqsUser.Privilege.Connection, CqsUser.PreviousGetIndex);
            Assert.True(CqsUser.GenerateAdmin().Get(CqsUser.PreviousGetIndex));
        }
    }
}
