/*
 * Runs the home screen: it shows user and branch details and the recent pages, and lets the user
 * pick the working platform from a list or by scanning its code. Any selection is written to
 * JALBEREXContext.Perfil.Plataforma, so other screens see the same platform.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.UI.ViewModel
{
    public class WelcomeViewModel : BaseViewModel, IBarCodeReader
    {
        private IEnumerable<IPlataforma> _Plataformas;

        public IEnumerable<IPlataforma> Plataformas
        {
            get => _Plataformas;
            private set
            {
                if (Equals(Plataformas, value))
                    return;

                _Plataformas = value;
                RaisePropertyChanged(nameof(Plataformas));
            }
        }

        private IPlataforma _PlataformaSelecionada;
        public IPlataforma PlataformaSelecionada
        {
            get => _PlataformaSelecionada;
            set
            {
                if (Equals(_PlataformaSelecionada, value))
                    return;

                _PlataformaSelecionada = value;
                // Runs before the change notification, so the profile already holds the new
                // platform when bindings react.
                OnPlataformaSelecionadaChanged();
                RaisePropertyChanged(nameof(PlataformaSelecionada));
            }
        }

        public string NomeUsuario => UsuarioAtual.NomeUsuario;
        public string CdUsuario => UsuarioAtual.CdUsuario;
        public string BancoDados => JALBEREXContext.Configuration?.FilialXML.NmFilial;

        /// <summary>
        /// Built again on every read: the first five recent entries whose view type name does not
        /// contain "Welcome".
        /// </summary>
        public List<IMasterPageItem> UltimosAcessos => JALBEREXContext.Navigation.RecentList.Where(p => !p.ViewTypeName.Contains("Welcome")).Take(5).ToList();
        
        public override async Task OnShow()
        {
            await base.OnShow();

            try
            {
                IsProcessing = true;

                // Reloads the list and the selection from the profile on every show, not only the
                // first.
                Plataformas = JALBEREXContext.Perfil.Plataformas;
                PlataformaSelecionada = JALBEREXContext.Perfil.Plataforma;
            }
            catch (System.Exception ex)
            {
                DisplayError(ex);
            }
            finally
            {
                IsProcessing = false;
            }
        }

        public void OnPlataformaSelecionadaChanged()
        {
            if (PlataformaSelecionada != null && PlataformaSelecionada != JALBEREXContext.Perfil.Plataforma)
            {
                JALBEREXContext.Perfil.Plataforma = PlataformaSelecionada;
            }
        }
        
        public void OnReadBarCode(string data)
        {
            // The scanned text must equal the code formatted with the custom format "0". For a
            // numeric code 7 that gives "7", so a scan of "7" matches.
            var plataforma = Plataformas.FirstOrDefault(p => string.Format("{0:0}", p.Codigo) == data);

            if (plataforma != null)
            {
                // When the scan names the platform already in the profile, the selection is not
                // changed, but success is still reported.
                if (plataforma != JALBEREXContext.Perfil.Plataforma)
                {
                    PlataformaSelecionada = plataforma;
                    JALBEREXContext.Perfil.Plataforma = PlataformaSelecionada;
                }
                DisplayMessage("Plataforma selecionada com sucesso!");
            }
            else
            {
                DisplayMessage("Código de plataforma não encontrado!");
            }
        }
    }
}
