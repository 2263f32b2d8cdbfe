/*
 * Contract for a text label whose text comes from a locale format key or is set directly, with
 * string parameters that can later be replaced one at a time or all together.
 */
namespace Valtanix.UI.Internal {
    public interface ILabel {
        #region Public Methods

        void SetText(string localeFormatKey);

        /// <summary>
        /// Calls with one to three parameters bind to the fixed overloads below, because C# prefers
        /// them to the params form, so no array is allocated.
        /// </summary>
        void SetText(string localeFormatKey, params string[] parameters);

        void SetText(string localeFormatKey, string param1);

        void SetText(string localeFormatKey, string param1, string param2);

        void SetText(string localeFormatKey, string param1, string param2, string param3);

        void SetTextDirectly(string text);

        void SetTextDirectly(string text, params string[] parameters);

        void SetTextDirectly(string text, string param1);

        void SetTextDirectly(string text, string param1, string param2);

        void SetTextDirectly(string text, string param1, string param2, string param3);

        void SetParameter(int index, string val);

        void SetParameters(params string[] newParameters);

        void SetParameters(string param1);

        void SetParameters(string param1, string param2);

        void SetParameters(string param1, string param2, string param3);

        #endregion
    }
}
