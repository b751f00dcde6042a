/*
 * Settable record contract mixing integer codes, bool flags and strings, plus Camaras, a sequence
 * of IEstocagemFisica entries. Most Id members are bools, but IdTipoMovimento and
 * IdPercentualVariacaoVP are ints and IdChecaPrimaria is a string, so those three are not
 * true/false values.
 */
using System.Collections.Generic;

namespace JALBEREX.Common
{
    public interface IPlataforma
    {
        int Codigo { get; set; }
        string Descricao { get; set; }
        int CdEmpresa { get; set; }
        int CdFilial { get; set; }
        string NmFilial { get; set; }
        string DsLocalizacao { get; set; }
        bool IdStatus { get; set; }
        int CdEstoqueMP { get; set; }
        int CdEstoqueInsumo { get; set; }
        int CdEstoqueEmbalagem { get; set; }
        int CdEstoqueProducao { get; set; }
        int IdTipoMovimento { get; set; }
        int IdPercentualVariacaoVP { get; set; }
        bool IdEfetuaPesagem { get; set; }
        bool IdApontaProducao { get; set; }
        bool IdPaletizacao { get; set; }
        bool IdEnderecar { get; set; }
        int CdPosicaoEstocagem { get; set; }
        bool IdImprimirVolume { get; set; }
        bool IdApontaConsumoAutomatico { get; set; }
        string IdChecaPrimaria { get; set; }

        /// <summary>
        /// Declared as IEnumerable, so callers can only enumerate it, not index or add to it, and
        /// it is null until assigned.
        /// </summary>
        IEnumerable<IEstocagemFisica> Camaras { get; set; }
    }
}
