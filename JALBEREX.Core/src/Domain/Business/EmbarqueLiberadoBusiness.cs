/*
 * Exposes the EmbarqueLiberado operations (flows, inspection data, items, item values and photos)
 * through a business-layer contract and hands every call to an injected repository. Each method
 * awaits the repository method of the same name, passes its arguments unchanged and returns the
 * result as is. Filtering, validation and persistence all happen in the repository, and no state
 * is kept beyond the repository reference.
 */
namespace JALBEREX.Core.Domain.Business
{
	using JALBEREX.Core.Domain.Entity;
	using JALBEREX.Core.RepositoryContract;
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	public class EmbarqueLiberadoBusiness : BaseBusiness, IEmbarqueLiberadoBusiness
	{
		/// <summary>
		/// The only dependency, set once by the constructor and shared by every method.
		/// </summary>
		IEmbarqueLiberadoRepository EmbarqueLiberadoRepository;

		/// <summary>
		/// Stores the repository without checking it, so a null one fails only when a method first
		/// dereferences it.
		/// </summary>
		public EmbarqueLiberadoBusiness(IEmbarqueLiberadoRepository embarqueLiberadoRepository)
		{
			this.EmbarqueLiberadoRepository = embarqueLiberadoRepository;
		}

		public async Task<List<EmbarqueLiberadoFluxo>> ListarFluxoInspecao()
		{
			return await EmbarqueLiberadoRepository.ListarFluxoInspecao();
		}

		public async Task<List<DadosInspecao>> ListarDadosInspecao(int cdOrdemCgt, int cdEmpresa, int cdFilial, int idStatus, int idFluxo, DateTime? dtInicio, DateTime? dtFim)
		{
			return await EmbarqueLiberadoRepository.ListarDadosInspecao(cdOrdemCgt, cdEmpresa, cdFilial, idStatus, idFluxo, dtInicio, dtFim);
		}

		public async Task<List<ItemInspecaoOC>> ListarItensOC(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo)
		{
			return await EmbarqueLiberadoRepository.ListarItensOC(cdEmpresa, cdFilial, cdOrdemCgt, idFluxo);
		}

		/// <summary>
		/// Takes idFluxo first, while ListarItensOC takes it last; each passes its arguments on in
		/// its own order, so callers must match each signature.
		/// </summary>
		public async Task<List<ItemInspecaoOC>> ListarItensInspecao(int idFluxo, int cdEmpresa, int cdFilial, int cdOrdemCgt)
		{
			return await EmbarqueLiberadoRepository.ListarItensInspecao(idFluxo, cdEmpresa, cdFilial, cdOrdemCgt);
		}

		public async Task<List<EmbarqueLiberadoItemValor>> ListarValorItens(int id)
		{
			return await EmbarqueLiberadoRepository.ListarValorItens(id);
		}

		public async Task<List<EmbarqueLiberadoFotos>> ListarFotos(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem)
		{
			return await EmbarqueLiberadoRepository.ListarFotos(cdEmpresa, cdFilial, cdOrdemCgt, cdFluxo, cdItem);
		}

		/// <summary>
		/// The nullable date and the strings are passed on without checks, so null handling is left
		/// to the repository.
		/// </summary>
		public async Task Salvar(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo, int IdStatus, string dsObservacao, string cdUsuario, DateTime? dtFimInspecao)
		{
			await EmbarqueLiberadoRepository.Salvar(cdEmpresa, cdFilial, cdOrdemCgt, idFluxo, IdStatus, dsObservacao, cdUsuario, dtFimInspecao);
		}

		public async Task SalvarItem(int cdEmpresa, int cdFilial, int cdOrdemCgt, int idFluxo, int cdItem
									, string descricao, int sequencia, string dsObservacao, string cdUsuarioCricao, string cdUsuarioAtualizacao
									, string cdPrograma)
		{
			await EmbarqueLiberadoRepository.SalvarItem(cdEmpresa, cdFilial, cdOrdemCgt, idFluxo, cdItem, descricao, sequencia, dsObservacao, cdUsuarioCricao, cdUsuarioAtualizacao, cdPrograma);
		}

		/// <summary>
		/// Returns the repository's string for the new photo unchanged.
		/// </summary>
		public async Task<string> InserirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, string cdUsuario, string ext)
		{
			return await EmbarqueLiberadoRepository.InserirFoto(cdEmpresa, cdFilial, cdOrdemCgt, cdFluxo, cdItem, cdUsuario, ext);
		}

		/// <summary>
		/// Uses the same five keys as ListarFotos and InserirFoto, plus sequencia.
		/// </summary>
		public async Task ExcluirFoto(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdFluxo, int cdItem, int sequencia)
		{
			await EmbarqueLiberadoRepository.ExcluirFoto(cdEmpresa, cdFilial, cdOrdemCgt, cdFluxo, cdItem, sequencia);
		}
	}
}
