/*
 * Checks the user database file: the users a new file starts with, and that added and updated
 * users are written by Commit and read back when the file is opened again. Each test works on its
 * own file, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using Talrenix.Cqs.Library;
using Xunit;

namespace CQSView.Tests.PcControls
{
    public class CfmUserDatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own file name.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "-users.db");

        public void Dispose()
        {
            File.Delete(_path);
        }

        [Fact]
        public void NewFileHoldsTheDefaultUsers()
        {
            using (var db = new CfmUserDatabase(_path))
                Assert.Equal(new[] { "admin", "maintenance", "operator" }, db.GetUsers().OrderBy(u => u));
        }

        [Fact]
        public void CommittedUserIsThereAfterReopening()
        {
            using (var db = new CfmUserDatabase(_path))
            {
                db.QueueAdd(new CqsUser { Username = "alice", Password = "secret", Counters = true });
                // The queued add is committed before the database is disposed and opened again.
                db.Commit();
            }
            using (var db = new CfmUserDatabase(_path))
            {
                CqsUser alice = db.GetUser("alice");
                Assert.Equal("secret", alice.Password);
                Assert.True(alice.Counters);
                Assert.Contains(db.Users, u => u.Username == "alice");
            }
        }

        [Fact]
        public void UpdateChangesTheStoredPassword()
        {
            using (var db = new CfmUserDatabase(_path))
            {
                CqsUser op = db.GetUser("operator");
                op.Password = "changed";
                db.QueueUpdate(op);
                db.Commit();
            }
            using (var db = new CfmUserDatabase(_path))
                Assert.Equal("changed", db.GetUser("operator").Password);
        }

        [Fact]
        public void UpdatedRightsShowInTheListedUsers()
        {
            using (var db = new CfmUserDatabase(_path))
            {
                CqsUser op = db.GetUser("operator");
                op.Counters = true;
                db.QueueUpdate(op);
                db.Commit();
                // Checked on the same open database: after Commit, Users already lists the changed
                // right without reopening.
                Assert.True(db.Users.Single(u => u.Username == "operator").Counters);
            }
        }
    }
}
