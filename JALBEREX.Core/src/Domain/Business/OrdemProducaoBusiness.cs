/*
 * Reads production orders and records their consumption. Consumir loads the order's items of kind
 * "C" and writes one consumption record for each item with a positive quantity. Each record copies
 * the order's company and branch along with the caller's user and program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Production orders and the consumption of their items.
    /// </summary>
    public class OrdemProducaoBusiness : BaseBusiness, IOrdemProducaoBusiness
    {
        private readonly IOrdemProducaoRepository OrdemProducaoRepository;

        public OrdemProducaoBusiness(IOrdemProducaoRepository ordemProducaoRepository)
        {
            this.OrdemProducaoRepository = ordemProducaoRepository;
        }

        public async Task<OrdemProducao> Obter(int cdEmpresa, int cdFilial, long cdOrdemProducao)
        {
            return await OrdemProducaoRepository.Obter(cdEmpresa, cdFilial, cdOrdemProducao);
        }

        public async Task<List<OrdemProducao>> Listar(int cdEmpresa, int cdFilial, DateTime? dtInicio, DateTime? dtFim, StatusOrdemProducaoEnum? status, int? cdItem, int? cdPlantaFabril)
        {
            return await OrdemProducaoRepository.Listar(cdEmpresa, cdFilial, dtInicio, dtFim, status, cdItem, cdPlantaFabril);
        }

        public async Task Consumir(OrdemProducao ordemProducao, string cdUsuario, string cdPrograma)
        {
            var itens = await OrdemProducaoRepository.ListarItem(ordemProducao.CdEmpresa, ordemProducao.CdFilial, ordemProducao.CdOrdemProducao, "C");
            // Items with no quantity, or a quantity of 0 or less, are skipped. With quantities
            // null, 0 and 2.5, only the last is written; an empty list writes nothing.
            foreach (var item in itens.Where(x => x.QtConsumo.HasValue && x.QtConsumo > 0))
            {
                // Inserts run one at a time, so if one throws, the later items are not written.
                await OrdemProducaoRepository.InserirItemConsumo(new ItemOrdemProducaoConsumo()
                {
                    CdEmpresa = ordemProducao.CdEmpresa,
                    CdFilial = ordemProducao.CdFilial,
                    NrOrdem = (int)item.NrOrdem,
                    SqOrdem = item.SqOrdem,
                    CdItem = item.CdItem,
                    DtProducao = item.DtProducao,
                    QtConsumo = item.QtConsumo,
                    CdDeposito = item.CdDeposito,
                    CdMotivo = item.CdMotivo,
                    CdUsuario = cdUsuario,
                    CdPrograma = cdPrograma
                });
            }
        }
    }
}
