/*
 * Keeps popup forms keyed by device id and channel, and lets the outside program act on them from
 * any thread. AddPopup stores a form and hooks its Disposed event so that a closed form leaves the
 * table. Find looks a form up under the table lock and throws ArgumentException when the pair is
 * unknown. Each read or write of a form goes through On, which runs it on the form's UI thread.
 * The table lock is held only for lookups, changes and copies, and never while a form is touched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Talrenix.Cqs.Interop2
{
    /// <summary>
    /// Lets the outside program show, hide, move and size the popup windows of the device channels.
    /// CQSView adds each popup it creates; a closed popup leaves the table.
    /// </summary>
    [ProgId(ProgIds.Popup)]
    [Guid("63571F94-B4FE-4FAE-BB33-93A16E18C5A4")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PopupManager : BaseManager, IPopupManager
    {
        private readonly Dictionary<string, Form> _popups = new Dictionary<string, Form>();

        public PopupManager() : base(typeof(IPopupManager))
        {
        }

        /// <summary>
        /// Adds the popup of device id, channel.
        /// </summary>
        public void AddPopup(Form popup, int id, int channel)
        {
            var key = KeyOf(id, channel);
            // A second popup for the same id and channel replaces the first in the table. The
            // first popup stays open but can no longer be reached here.
            lock (_popups)
                _popups[key] = popup;
            popup.Disposed += delegate
            {
                lock (_popups)
                {
                    // The check that the stored form is this one means disposing a replaced popup
                    // does not remove its successor under the same key.
                    if (_popups.ContainsKey(key) && _popups[key] == popup)
                        _popups.Remove(key);
                }
            };
        }

        private Form Find(int id, int channel)
        {
            lock (_popups)
            {
                Form popup;
                if (_popups.TryGetValue(KeyOf(id, channel), out popup))
                    return popup;
            }
            throw new ArgumentException(string.Format("No popup for device {0}, channel {1}.", id, channel));
        }

        private static T On<T>(Form popup, Func<T> get)
        {
            // When called from another thread, Invoke blocks until the delegate has run on the
            // form's UI thread and returns its result as object, which is then cast back to T.
            return popup.InvokeRequired ? (T)popup.Invoke(get) : get();
        }

        private static void On(Form popup, MethodInvoker set)
        {
            if (popup.InvokeRequired) popup.Invoke(set);
            else set();
        }

        private void ForAll(Action<Form> action)
        {
            List<Form> popups;
            // The values are copied so that Invoke runs without the lock. Otherwise a UI thread
            // disposing a popup would wait for the lock in the Disposed handler while this thread
            // waits on Invoke.
            lock (_popups)
                popups = new List<Form>(_popups.Values);
            foreach (var popup in popups)
                On(popup, () => action(popup));
        }

        #region IPopupManager Members

        int IPopupManager.PopupCount
        {
            get { lock (_popups) return _popups.Count; }
        }

        void IPopupManager.ShowAll() { ForAll(p => p.Show()); }
        void IPopupManager.HideAll() { ForAll(p => p.Hide()); }

        /// <summary>
        /// Find runs on the caller's thread, and only the call on the form itself is marshalled, so
        /// an unknown pair throws before any UI work.
        /// </summary>
        void IPopupManager.Show(int id, int channel) { var p = Find(id, channel); On(p, p.Show); }
        void IPopupManager.Hide(int id, int channel) { var p = Find(id, channel); On(p, p.Hide); }

        /// <summary>
        /// Each getter reads the property on the UI thread and hands the value back to the calling
        /// thread.
        /// </summary>
        Size IPopupManager.GetSize(int id, int channel) { var p = Find(id, channel); return On(p, () => p.Size); }
        Point IPopupManager.GetLocation(int id, int channel) { var p = Find(id, channel); return On(p, () => p.Location); }
        string IPopupManager.GetName(int id, int channel) { var p = Find(id, channel); return On(p, () => p.Text); }
        bool IPopupManager.GetTopMost(int id, int channel) { var p = Find(id, channel); return On(p, () => p.TopMost); }
        FormBorderStyle IPopupManager.GetBorderStyle(int id, int channel) { var p = Find(id, channel); return On(p, () => p.FormBorderStyle); }

        void IPopupManager.SetSize(int id, int channel, Size size) { var p = Find(id, channel); On(p, () => p.Size = size); }
        void IPopupManager.SetLocation(int id, int channel, Point location) { var p = Find(id, channel); On(p, () => p.Location = location); }
        void IPopupManager.SetName(int id, int channel, string name) { var p = Find(id, channel); On(p, () => p.Text = name); }
        void IPopupManager.SetTopMost(int id, int channel, bool value) { var p = Find(id, channel); On(p, () => p.TopMost = value); }
        void IPopupManager.SetBorderStyle(int id, int channel, FormBorderStyle value) { var p = Find(id, channel); On(p, () => p.FormBorderStyle = value); }

        #endregion
    }
}
