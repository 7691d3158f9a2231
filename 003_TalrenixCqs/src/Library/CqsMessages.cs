/*
 * Shows the program's message boxes. Each public method passes a fixed resource key to Ask, Error
 * or Info, which choose the buttons and icon. Show then looks up the localized text, fills in any
 * arguments and displays it with the program name as caption. Questions return the user's Yes/No
 * choice, while errors and notices return nothing.
 */
using System.Windows.Forms;

namespace Talrenix.Cqs.Library
{
    /// <summary>
    /// The message boxes of CQSView. Each text is the language database entry "msg_" + the method name;
    /// the caption is the program's name.
    /// </summary>
    public static class CqsMessages
    {
        private static DialogResult Show(string key, MessageBoxButtons buttons, MessageBoxIcon icon, params object[] args)
        {
            // string.Format puts args into the text's placeholders: UpdateToleranceTo("1.0",
            // "2.0") fills {0} with 1.0 and {1} with 2.0, and a placeholder with no matching
            // argument throws FormatException.
            string text = string.Format(CfmOps.RM.GetString("msg_" + key), args);
            // MessageBox.Show blocks until the user closes the box.
            return MessageBox.Show(text, Talrenix.PcControls.Messages.Name, buttons, icon);
        }

        /// <summary>
        /// The result is DialogResult.Yes or DialogResult.No.
        /// </summary>
        private static DialogResult Ask(string key, params object[] args)
        {
            return Show(key, MessageBoxButtons.YesNo, MessageBoxIcon.Question, args);
        }

        /// <summary>
        /// With only an OK button the result carries no choice, so it is dropped.
        /// </summary>
        private static void Error(string key)
        {
            Show(key, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static void Info(string key)
        {
            Show(key, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // Questions
        public static DialogResult Unauthorized() { return Ask("Unauthorized"); }
        /// <summary>
        /// Keys are string literals, so renaming a method leaves its key, and the resource entry it
        /// needs, unchanged.
        /// </summary>
        public static DialogResult SureDeleteUser() { return Ask("SureDeleteUser"); }
        public static DialogResult SurePurgeDevice() { return Ask("SurePurgeDevice"); }
        public static DialogResult ResetAllDefaults() { return Ask("ResetAllDefaults"); }
        public static DialogResult DisconnectCFM() { return Ask("DisconnectCFM"); }
        public static DialogResult DeleteFiles() { return Ask("DeleteFiles"); }
        /// <summary>
        /// This is the only message that takes arguments, and both are shown as given.
        /// </summary>
        public static DialogResult UpdateToleranceTo(string lower, string upper) { return Ask("UpdateToleranceTo", lower, upper); }

        // Users
        public static void IncorrectLogin() { Error("IncorrectLogin"); }
        public static void UserAlreadyExists() { Error("UserAlreadyExists"); }
        public static void CannotRemoveAdmin() { Error("CannotRemoveAdmin"); }
        public static void CannotRemoveMaint() { Error("CannotRemoveMaint"); }
        public static void CannotRemoveDefault() { Error("CannotRemoveDefault"); }
        public static void CannotEditAdmin() { Error("CannotEditAdmin"); }
        public static void UsernameEmpty() { Error("UsernameEmpty"); }
        public static void PasswordEmpty() { Error("PasswordEmpty"); }
        public static void PassMismatchNew() { Error("PassMismatchNew"); }
        public static void PassMismatchOld() { Error("PassMismatchOld"); }

        // Settings and profiles
        public static void CannotWriteSettings() { Error("CannotWriteSettings"); }
        public static void SettingsLoaded() { Info("SettingsLoaded"); }
        public static void SettingsSaved() { Info("SettingsSaved"); }
        public static void ProfileWritten() { Info("ProfileWritten"); }
        public static void CannotWriteProfile() { Error("CannotWriteProfile"); }
        public static void InvalidFile() { Error("InvalidFile"); }
        public static void ProfilePathNotFound() { Error("ProfilePathNotFound"); }

        // Logs
        public static void PathAlreadyInUse() { Error("PathAlreadyInUse"); }
        public static void IncompatibleLog() { Error("IncompatibleLog"); }
        /// <summary>
        /// NoEntries is a notice rather than an error, so it shows the information icon.
        /// </summary>
        public static void NoEntries() { Info("NoEntries"); }

        // Devices
        public static void CannotDeleteTiled() { Error("CannotDeleteTiled"); }
        public static void ResetSuccess() { Info("ResetSuccess"); }
        public static void NoConnection() { Error("NoConnection"); }
        public static void IPAlreadyAssigned() { Error("IPAlreadyAssigned"); }
    }
}
