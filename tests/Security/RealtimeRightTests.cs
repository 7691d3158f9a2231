using System.Linq;
using System.Windows.Forms;
using CQSView.Tests.Shared;
using Xunit;

namespace CQSView.Tests.Security
{
    public class RealtimeRightTests : SensorRun
    {
        public RealtimeRightTests() : base(600000) { } // no pushed results: none is used

        private bool AnalyserOpen { get { return _run.Ui(() => Application.OpenForms.OfType<RealtimeForm>().Any()); } }

        // Job 49 behind the Real-time right: operator is asked to sign in and, refusing, gets no analyser; a user
        // with the right gets it (its wizard) without a prompt.
        [Fact]
        public void RealtimeOpensOnlyWithTheRealtimeRight()
        {
            _run.Run(() =>
            {
                _run.Connect(_sensor.Port);
                _run.SignIn("operator");
                _run.Handler("OnRealTimeMode");
                _run.Click(_run.Dialog("MessageBoxForm"), "No");
                Assert.False(AnalyserOpen);

                _run.SignIn("admin");
                _run.Handler("OnRealTimeMode");
                var wizard = _run.Dialog("RealtimeWizard");
                wizard.BeginInvoke(new MethodInvoker(() => wizard.DialogResult = DialogResult.Cancel));
                _run.Until(() => !wizard.Visible, "wizard closed");
                Assert.True(AnalyserOpen);
                _run.Ui(() => Application.OpenForms.OfType<RealtimeForm>().Single().Close());
            });
        }
    }
}
