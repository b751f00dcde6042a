/*
 * Reads stock movement reasons through the repository and picks or checks one reason in memory.
 * RetornaMotivoMovimentoPrmGeral and RetornaMotivo choose from a list the caller has already
 * loaded and throw when nothing fits. ValidaMotivoMovimento rejects a missing or inactive reason.
 * No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Stock movement reasons and the choice of a reason from a loaded list.
    /// </summary>
    public class MotivoMovimentoBusiness : BaseBusiness, IMotivoMovimentoBusiness
    {
        private readonly IMotivoMovimentoRepository MotivoMovimentoRepository;

        public MotivoMovimentoBusiness(IMotivoMovimentoRepository motivoMovimentoRepository)
        {
            this.MotivoMovimentoRepository = motivoMovimentoRepository;
        }

        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma)
        {
            return await MotivoMovimentoRepository.ListarPorPrograma(cdPrograma);
        }

        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma, string cdUsuario)
        {
            return await MotivoMovimentoRepository.ListarPorPrograma(cdPrograma, cdUsuario);
        }

        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(int cdEmpresa, int cdFilial, string cdPrograma, int cdItem)
        {
            return await MotivoMovimentoRepository.ListarPorPrograma(cdEmpresa, cdFilial, cdPrograma, cdItem);
        }

        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrmGeral(int cdEmpresa, int cdFilial, int cdItem, string idTipoMovimentacao, int? cdFuncaoProcesso, string cdPrograma)
        {
            return await MotivoMovimentoRepository.ListarPorPrmGeral(cdEmpresa, cdFilial, cdItem, idTipoMovimentacao, cdFuncaoProcesso, cdPrograma);
        }

        public async Task<MotivoMovimento> RetornaMotivoMovimentoPrmGeral(List<MotivoMovimento> motivos, int cdEmpresa, int cdFilial, int cdItem, int? cdFuncaoProcesso, string cdPrograma)
        {
            // The general parameter decides which of the given reasons applies: the first one of the listed
            // reasons that the parameter returns for the item and program.
            var prmGeral = await MotivoMovimentoRepository.ListarPorPrmGeral(cdEmpresa, cdFilial, cdItem, null, cdFuncaoProcesso, cdPrograma);
            // The parameter lookup above passes null for the movement type, and the order of
            // motivos settles ties. With motivos 3 and 7 and the parameter returning 7 and 9,
            // reason 7 is returned; with no overlap, the exception below is thrown.
            var motivo = motivos.FirstOrDefault(x => prmGeral.Any(p => p.Codigo == x.Codigo));
            if (motivo == null)
            {
                throw new JALBEREXException("Motivo de movimento não parametrizado para o item " + cdItem + ".");
            }
            return motivo;
        }

        public async Task<MotivoMovimento> Obter(int cdMotivo, int cdEmpresa, int cdFilial, int cdItem)
        {
            return await MotivoMovimentoRepository.Obter(cdMotivo, cdEmpresa, cdFilial, cdItem);
        }

        public MotivoMovimento RetornaMotivo(List<MotivoMovimento> motivos, string idTipoMovimentacao)
        {
            // The first reason whose movement type matches by ordinal, case-sensitive string
            // equality is returned; later matches are ignored.
            var motivo = motivos.FirstOrDefault(x => x.IdTipoMovimentacao == idTipoMovimentacao);
            if (motivo == null)
            {
                throw new JALBEREXException("Motivo de movimento não encontrado para o tipo " + idTipoMovimentacao + ".");
            }
            return motivo;
        }

        public void ValidaMotivoMovimento(IMotivoMovimento motivoMovimento)
        {
            if (motivoMovimento == null)
            {
                throw new JALBEREXException("Motivo de movimento não informado.");
            }
            // Any status other than 1 is rejected. The null check comes first, so a missing reason
            // reports that instead of failing on the status read.
            if (motivoMovimento.IdStatusMotivo != 1)
            {
                throw new JALBEREXException("Motivo de movimento inativo.");
            }
        }
    }
}
