using System;
using System.Runtime.InteropServices;

namespace Talrenix.Cqs.Interop2
{
    /// <summary>
    /// Lets the outside program read and switch CQSView's language (culture names such as "en").
    /// </summary>
    [ProgId(ProgIds.Language)]
    [Guid("FB308121-772D-4720-9D4F-30AC36C09C25")]
    [ClassInterface(ClassInterfaceType.None)]
    public class LanguageManager : BaseManager, ILanguageManager
    {
        private Action<string> _setLanguage;
        private Talrenix.Utilities.Func<string[]> _getLanguages;
        private Talrenix.Utilities.Func<string> _getCurrentLanguage;

        /// <param name="setLanguage">translates the program into the culture named</param>
        /// <param name="getLanguages">the names of the cultures the language database holds</param>
        /// <param name="getCurrentLanguage">the name of the current culture</param>
        public LanguageManager(Action<string> setLanguage, Talrenix.Utilities.Func<string[]> getLanguages, Talrenix.Utilities.Func<string> getCurrentLanguage)
            : base(typeof(ILanguageManager))
        {
            _setLanguage = setLanguage;
            _getLanguages = getLanguages;
            _getCurrentLanguage = getCurrentLanguage;
        }

        #region ILanguageManager Members

        bool ILanguageManager.SetLanguage(string langCode)
        {
            if (!((ILanguageManager)this).HasLanguage(langCode))
                return false;
            _setLanguage(langCode);
            return true;
        }

        bool ILanguageManager.HasLanguage(string langCode)
        {
            return Array.Exists(_getLanguages(), l => string.Equals(l, langCode, StringComparison.OrdinalIgnoreCase));
        }

        string[] ILanguageManager.GetLanguages()
        {
            return _getLanguages();
        }

        string ILanguageManager.GetCurrentLanguage()
        {
            return _getCurrentLanguage();
        }

        #endregion
    }
}
