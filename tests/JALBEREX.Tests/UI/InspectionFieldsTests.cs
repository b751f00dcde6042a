using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Data;
using JALBEREX.Services;
using JALBEREX.Tests.ORM;
using JALBEREX.UI.View;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace JALBEREX.Tests.UI
{
    /// <summary>
    /// The fields of the offline screens' pages, operated as the device does (a picker's item, a field's text, a
    /// switch), through the view models and the real local service, business and repository on SQLite: 7233's
    /// inspection takes what its save requires, and 7248's switch opens the individual sample's field. The plant's
    /// API answers through recording fakes.
    /// </summary>
    public class InspectionFieldsTests : EstadoGlobal
    {
        class BaseLocal : LocalDbTest { }

        readonly BaseLocal baseLocal;
        readonly Servicos servicos = new Servicos().Com<ICrypto>(new Crypto());
        readonly Filial filial = new Filial { CdEmpresa = 1, Codigo = 999, Nome = "FILIAL" };
        readonly Usuario usuario = new Usuario { CdUsuario = "OPER", NmUsuario = "OPERADOR" };
        readonly List<string> mensagens = new List<string>();

        public InspectionFieldsTests()
        {
            // Made after EstadoGlobal has kept the process-wide state, so both put back the original.
            baseLocal = new BaseLocal();
            Android.OS.Looper.PrepareMainLooper();
            Forms.Init(new Android.App.Activity(), null);
            Application.Current = new JALBEREX.Mobile.App();
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            DependencyContainer.DependencyService = servicos;
            usuario.Filiais = new[] { filial };
            JALBEREXContext.Perfil = Falso.Criar<IPerfilService>((m, a) => m.Name == "get_Usuario" ? usuario : m.Name == "get_FilialLogada" ? filial : null);
            JALBEREXContext.Navigation = BaseViewModel.NavigationService = Falso.Criar<INavigationService>();
            BaseViewModel.DialogService = Falso.Criar<IDialogService>((m, a) =>
            {
                if ((m.Name == nameof(IDialogService.DisplayAlert) ? a[1] : a[0]) is string texto)
                    mensagens.Add(texto);
                return a.Length == 4 ? (object)true : null;
            });
        }

        public override void Dispose()
        {
            baseLocal.Dispose();
            base.Dispose();
        }

        /// <summary>The control of type T beside the caption shown on the page.</summary>
        static T Campo<T>(Page pagina, string legenda) where T : Element =>
            ((IElementController)((IElementController)pagina).Descendants().OfType<Label>().Single(l => l.Text == legenda).Parent).Descendants().OfType<T>().Single();

        [Fact]
        public void Inspecao7233_a_rejected_inspection_takes_its_conditions_observations_and_PNC_from_the_page_and_uploads_them()
        {
            servicos.Com<IInspecaoRecebimentoLocalService>(new InspecaoRecebimentoLocalService(null, new InspecaoRecebimentoLocalBusiness(new InspecaoRecebimentoLocalRepository())));
            var dados = new InspecaoListasEntidades();
            // Synced without IdPnc: PNC is on.
            dados.Inspecoes.Add(new InspecaoRecebimento { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 7102, CdItem = 301, IdIntegracao = 1, CdNegocio = 20, QtItemRcb = 200, IdInspecaoAprovada = 'A' });
            dados.Negocios.Add(new InspecaoNegocio { CdEmpresa = 1, CdFilial = 999, CdNegocio = 20 });
            dados.Lotes.Add(new InspecaoRecebimentoLotes { CdEmpresa = 1, CdFilial = 999, NrSeqInspecao = 7102, NrLoteFornecedor = "L-102", NrSeqLote = 1, QtItemRecebido = 200 });
            var remoto = Falso.Criar<IInspecaoRecebimentoService>((m, a) => m.Name == nameof(IInspecaoRecebimentoService.RetornaDadosMatriz) ? dados : null);
            servicos.Com(remoto);
            var lista = new JALBEREX7233ViewModel { FilialSelecionada = filial };
            lista.SincronizarDados().Wait();
            var vm = new JALBEREX7233_InspecaoViewModel { InspecaoRecebimentoSelecionada = lista.InspecaoRecebimento, FilialSelecionada = filial };
            var pagina = new JALBEREX7233_Inspecao { BindingContext = vm };
            vm.OnShow().Wait();

            Campo<Picker>(pagina, "Status").SelectedIndex = vm.StatusAprovacao.IndexOf("Reprovado");
            Assert.True(Campo<Switch>(pagina, "Gerar PNC").IsEnabled);
            foreach (var (legenda, resposta) in new[] { ("Higiene Caminhão", "Não Conforme"), ("Higiene Produto", "Conforme"), ("Integridade Embalagem", "Não Aplica"), ("Integridade Caminhão", "Conforme") })
            {
                var picker = Campo<Picker>(pagina, legenda);
                picker.SelectedIndex = picker.Items.IndexOf(resposta);
            }
            Campo<Entry>(pagina, "Observações").Text = "CAMINHAO SUJO";
            Campo<Entry>(pagina, "Observação PNC").Text = "DEVOLVER AO FORNECEDOR";
            vm.AtualizarInspecao().Wait();
            Assert.Contains("Operação realizada com sucesso.", mensagens);

            lista.SincronizarDados().Wait();
            var enviada = (InspecaoRecebimento)Falso.De(remoto).Chamadas.Single(c => c.Nome == nameof(IInspecaoRecebimentoService.AtualizarInspecaoMatriz)).Args[0];
            Assert.Equal(('N', "Não Conforme", "Conforme", "Não Aplica", "Conforme"), (enviada.IdInspecaoAprovada, enviada.IdCondHigCaminhao, enviada.IdCondHigProduto, enviada.IdCondIntegEmbalagem, enviada.IdCondIntegCaminhao));
            Assert.Equal(("CAMINHAO SUJO", "S", "DEVOLVER AO FORNECEDOR"), (enviada.DsObservacao, enviada.IdPnc, enviada.DsObservacaoPnc));
        }

        [Fact]
        public void AlteraIndividual7248_the_switch_opens_the_sample_field_and_the_managers_value_is_uploaded()
        {
            var dia = DateTime.Today.AddDays(-1);
            var individual = new AvaliacaoIndividual { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8, IdSessao = "S1", DtAvaliacao = dia, CdMtEmpregado = "00501" };
            individual.AmostragensIndividuais[0] = new AmostragemIndividual { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8, IdSessao = "S1", DtAvaliacao = dia, CdMtEmpregado = "00501", Sequencia = 1, QtAmostra = 2.4m, IdUsuarioLcto = "OPER" };
            var avaliacao = new AvaliacaoPremioDesossa { CdEmpresa = 1, CdFilial = 999, IdTipoCorte = 3, IdTipoOsso = 8, IdSessao = "S1", DtAvaliacao = dia, AvaliacaoColetiva = new List<AvaliacaoColetiva> { new AvaliacaoColetiva() }, AvaliacaoIndividual = new ObservableCollection<AvaliacaoIndividual> { individual } };
            var vm = OfflineScreensTests.Aprovacao7248(servicos, filial, avaliacao, out var remoto);

            var alterar = new JALBEREX7248_AlterarIndividualViewModel { AvaliacaoIndividual = vm.AvaliacoesIndividuais.Single(), DtAvaliacao = vm.Avaliacao.DtAvaliacao };
            var pagina = new JALBEREX7248_AlteraIndividual { BindingContext = alterar };
            var campo = Campo<Entry>(pagina, "2º Aval.");
            Assert.False(campo.IsEnabled);
            ((IElementController)((IElementController)pagina).Descendants().OfType<SwitchControl>().Where(s => s.Caption == null).ElementAt(1)).Descendants().OfType<Switch>().Single().IsToggled = true;
            Assert.True(campo.IsEnabled);
            campo.Text = "3";
            alterar.SalvarAlteracoes().Wait();

            vm.Sincronizar().Wait();
            var enviada = ((List<AvaliacaoPremioDesossa>)Falso.De(remoto).Chamadas.Single(c => c.Nome == nameof(IAvaliacaoPremioDesossaService.AtualizarAvaliacaoPremioDesossa)).Args[0]).Single();
            var amostra = enviada.AvaliacaoIndividual.Single().AmostragensIndividuais[1];
            Assert.Equal((3m, true, "OPER"), (amostra.QtAmostra, amostra.IdAlteraGestor, amostra.IdUsuarioLcto));
        }
    }
}
