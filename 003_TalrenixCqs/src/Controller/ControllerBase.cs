/*
 * Base for display controllers that bind a parent control's child widgets to channel settings.
 * Subclasses implement LoadValues and UpdateValues and tag their label controls in SetLabelTags.
 * Setup must run after construction so the tags exist before TranslateLabels walks the private
 * Control fields, replacing each tagged control's Text with the matching resource string. Errors
 * are reported to listeners through the ExceptionThrown event.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Talrenix.Cqs.Protocol;
using Talrenix.Communications;
using Talrenix.Utilities;
using System.Globalization;
using Talrenix.Cqs.Library;

namespace Talrenix.Cqs.Controller
{
    /// <summary>
    /// Base class for all the display controllers
    /// </summary>
    public abstract class ControllerBase : ITranslatable
    {
        protected Control parent;

        public Control ParentControl
        {
            get
            {
                return parent;
            }
        }

        protected ControllerBase(Control parent)
        {
            ReflectionCache.SetFields(this, parent);
            this.parent = parent;
        }

        public event TypedEventHandler<Exception> ExceptionThrown;

        protected void TriggerExceptionThrownException(Exception e)
        {
            if (ExceptionThrown != null)
            {
                ExceptionThrown(this, e);
            }
        }

        public abstract void LoadValues(IChannelSettings cs);

        public void ResetDefaults()
        {
            // Reloads every control from ChannelSettings.Default through the subclass's own
            // LoadValues.
            this.LoadValues(ChannelSettings.Default);
        }

        public abstract void UpdateValues(IChannelSettings cs);

        public void Setup(CqsDeviceModel model)
        {
            // Tags must be set first, because TranslateLabels skips any control whose Tag is null.
            SetLabelTags();
            TranslateLabels(CfmOps.RM, null);
        }

        protected abstract void SetLabelTags();

        public static void SetValue(NumericUpDown numericCtrl, decimal value)
        {
            // Clamps into the control's range because NumericUpDown.Value throws for out-of-range
            // values; for example, 150 with Maximum 100 becomes 100.
            if (value > numericCtrl.Maximum)
                numericCtrl.Value = numericCtrl.Maximum;
            else if (value < numericCtrl.Minimum)
                numericCtrl.Value = numericCtrl.Minimum;
            else
                numericCtrl.Value = value;

        }

        protected virtual void Setup()
        {
        }


        #region ITranslatable Members

        public virtual void Translate(ResourceManager resources, CultureInfo culture)
        {
            TranslateLabels(resources, culture);
        }

        private void TranslateLabels(ResourceManager resources, CultureInfo culture)
        {
            TranslateLabels(resources, culture, this);
        }
        internal static void TranslateLabels(ResourceManager resources, CultureInfo culture, object o)
        {
            foreach (var field in ReflectionCache.GetPrivateInstanceFields(o.GetType()))
            {
                Control ctrl = field.GetValue(o) as Control;
                // Fields that hold non-Control values, or controls without a Tag, are left alone;
                // the Tag's string form is used as the resource key.
                if (ctrl != null && ctrl.Tag != null)
                    ctrl.Text = resources.GetString(ctrl.Tag.ToString(), culture);
            }
        }
        #endregion
    }
}
