/*
 * Keeps two reader flags and copies each new value into Application.Current.Resources under the
 * key of the same name, so anything reading those resource keys sees it; the setters need
 * Application.Current to exist, and a key is absent until its flag is first set.
 */
using Xamarin.Forms;
using JALBEREX.Common;

namespace JALBEREX.Mobile
{
    public class ConfiguracaoLeitor : IConfiguracaoLeitor
    {
        private bool permiteDigitacao;

        public bool PermiteDigitacao
        {
            get => permiteDigitacao;
            set
            {
                permiteDigitacao = value;
                Application.Current.Resources["PermiteDigitacao"] = value;
            }
        }

        private bool leitorCBIntegrado;

        public bool LeitorCBIntegrado
        {
            get => leitorCBIntegrado;
            set
            {
                leitorCBIntegrado = value;
                Application.Current.Resources["LeitorCBIntegrado"] = value;
            }
        }
    }
}
