using System;
using System.Threading.Tasks;
using System.Windows.Input;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.UI.ViewModel
{
    /// <summary>
    /// Produces volumes of an item and palletizes them in one step, onto the pallet read or onto
    /// a new one, optionally against a production order: 7151's screen, with the slaughter and
    /// production dates checked as they are given and a production lot for items with barcode control.
    /// </summary>
    public class JALBEREX7160ViewModel : JALBEREX7151ViewModel
    {
        private int? nrLoteProducao;
        private bool loteProducaoEnabled;

        public int? NrLoteProducao { get => nrLoteProducao; set { if (nrLoteProducao == value) return; nrLoteProducao = value; RaisePropertyChanged(); } }

        public bool LoteProducaoEnabled { get => loteProducaoEnabled; set { if (loteProducaoEnabled == value) return; loteProducaoEnabled = value; RaisePropertyChanged(); } }

        public ICommand ValidarAbateCommand => GetCommand(ValidarAbate);
        public ICommand ValidarProducaoCommand => GetCommand(ValidarProducao);
        public ICommand ValidarLoteProducaoCommand => GetCommand(ValidarLoteProducao);

        /// <summary>
        /// The production lot is typed only for items with barcode control.
        /// </summary>
        protected override async Task CarregarItem()
        {
            await base.CarregarItem();
            if (Item == null)
            {
                return;
            }

            LoteProducaoEnabled = Item.IdControleCB == (int)Simnao.Sim;
            if (!LoteProducaoEnabled)
            {
                NrLoteProducao = null;
            }
        }

        private async Task ValidarAbate()
        {
            try
            {
                if (DtAbate.HasValue)
                {
                    await ProducaoService.ValidarDataAbate(FilialLogada.CdEmpresa, FilialLogada.Codigo, DtAbate.Value);
                }
            }
            catch (Exception ex)
            {
                DtAbate = null;
                DisplayError(ex);
            }
        }

        private async Task ValidarProducao()
        {
            try
            {
                if (DtProducao.HasValue)
                {
                    await ProducaoService.ValidarDataProducao(FilialLogada.CdEmpresa, FilialLogada.Codigo, DtProducao.Value);
                }
            }
            catch (Exception ex)
            {
                DtProducao = null;
                DisplayError(ex);
            }
        }

        private async Task ValidarLoteProducao()
        {
            try
            {
                ValidarLote();
            }
            catch (Exception ex)
            {
                DisplayError(ex);
            }
            await Task.CompletedTask;
        }

        /// <summary>
        /// Production lot must be from 1 through 99 when the item controls it.
        /// </summary>
        private void ValidarLote()
        {
            if (LoteProducaoEnabled)
            {
                if (NrLoteProducao == null)
                    throw new JALBEREXException("Informe o lote de produção.");

                if (NrLoteProducao <= 0 || NrLoteProducao > 99)
                    throw new JALBEREXException("Lote de produção inválido.");
            }
        }

        protected override void ValidarEntrada()
        {
            ValidarLote();
        }

        /// <summary>
        /// The volumes are produced and palletized in one call.
        /// </summary>
        protected override async Task<Palete> Paletizar(decimal? peso)
        {
            return await PaleteService.ProduzirPaletizarVolume(FilialLogada.CdEmpresa, FilialLogada.Codigo, Item.Codigo, DtAbate ?? DtProducao.Value, DtProducao.Value,
                CdTurno.Value, QtVolume.Value, peso.Value, Palete?.Codigo, PlataformaAtual as Plataforma, UsuarioAtual.CdUsuario, CdProgramaAtual,
                NrMartelo, FilialLogada.NrSIF, OrdemProducao, NrLoteProducao);
        }
    }
}
