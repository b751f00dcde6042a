/*
 * Wraps a list of loading-order item rows and derives two summaries from it on each read, with
 * nothing cached. Changing Itens or its elements therefore changes the next result, and a null
 * Itens yields an empty list or a blank item.
 */
using System.Collections.Generic;
using System.Linq;

namespace JALBEREX.Core.Domain.Entity
{
    public class OrdemCarregamentoResumo
    {
        public OrdemCarregamentoResumo(List<ItemOrdemCarregamento> itens)
        {
            Itens = itens;
        }

        public List<ItemOrdemCarregamento> Itens { get; set; }

        public List<ItemOrdemCarregamento> Produtos
        {
            get
            {
                if (Itens == null)
                    return new List<ItemOrdemCarregamento>();

                // Rows sharing CdItem and NmAbreviadoItem merge into one, taking NmItem from the
                // first row and summing four quantities: QtVolume 4 and 6 give 10. The result is
                // sorted by QtPesoLiquidoDiferenca, largest first.
                var teste = Itens.GroupBy(x => new { x.CdItem, x.NmAbreviadoItem })
                .Select(ac => new ItemOrdemCarregamento
                {
                    CdItem = ac.Key.CdItem,
                    NmAbreviadoItem = ac.Key.NmAbreviadoItem,
                    NmItem = ac.First().NmItem,
                    QtVolume = ac.Sum(acs => acs.QtVolume),
                    QtVolumeRealizado = ac.Sum(acs => acs.QtVolumeRealizado),
                    QtPesoLiquido = ac.Sum(acs => acs.QtPesoLiquido),
                    QtPesoLiquidoRealizado = ac.Sum(acs => acs.QtPesoLiquidoRealizado)
                }).OrderByDescending(x => x.QtPesoLiquidoDiferenca).ToList();

                return teste;
            }
        }

        public ItemOrdemCarregamento Total
        {
            get
            {
                if (Itens == null)
                    return new ItemOrdemCarregamento();

                // Only the first CdOrdemCgt group, in order of first appearance, is returned, so
                // rows from other orders are left out. An empty but non-null list has no group and
                // returns null rather than a blank item.
                var teste = Itens.GroupBy(x => new { x.CdOrdemCgt })
                .Select(ac => new ItemOrdemCarregamento
                {
                    CdOrdemCgt = ac.Key.CdOrdemCgt,
                    QtVolume = ac.Sum(acs => acs.QtVolume),
                    QtVolumeRealizado = ac.Sum(acs => acs.QtVolumeRealizado),
                    QtPesoLiquido = ac.Sum(acs => acs.QtPesoLiquido),
                    QtPesoLiquidoRealizado = ac.Sum(acs => acs.QtPesoLiquidoRealizado)
                }).FirstOrDefault();

                return teste;
            }
        }
    }
}
