/*
 * IController exposes a ControllerBase; ParamterWiz numbers four steps, ParamCnt counts them, and
 * PreTrig and ZoomOut reuse existing values.
 */
using System.Windows.Forms;

namespace Talrenix.Cqs.Controller
{
    public interface IController
    {
        ControllerBase Controller { get; }
    }

    public enum ParamterWiz
    {
        Trigger, DelayStart, SensLev, SendCQS,
        ParamCnt,
        PreTrig = Trigger, ZoomOut = ParamCnt
    }
}
