/*
 * Passes supplier-name, auxiliary SIF and environment-variable queries to ICadastroRepository,
 * returning what the repository returns. Both variable queries use the same repository list
 * method: one with a code, the other with null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business {
    public class CadastroBusiness : BaseBusiness, ICadastroBusiness {


        private readonly ICadastroRepository CadastroRepository;


        public CadastroBusiness(ICadastroRepository cadastroRepository) {

            this.CadastroRepository = cadastroRepository;
        }

        public async Task<string> RetornarNomeFornecedor(int nrSif) {
            return await CadastroRepository.RetornarNomeFornecedor(nrSif);
        }

        public async Task<SifAuxiliar> ConsultarSifAuxiliar(long? cdBase, int? cdEstab, int? nrSif, int? cdLocalEstoque) {
            return await CadastroRepository.ConsultarSifAuxiliar(cdBase, cdEstab, nrSif, cdLocalEstoque);
        }

        public async Task<VariavelAmbiente> ConsultarVariavelAmbiente(long cdVariavel) {
            // Takes the first variable from the repository list for this code, or null when the
            // list is empty.
            return (await CadastroRepository.ListarVariaveisAmbiente(cdVariavel)).FirstOrDefault();
        }

        public async Task<List<VariavelAmbiente>> ListarVariaveisAmbiente() {
            // Passes null instead of a variable code.
            return await CadastroRepository.ListarVariaveisAmbiente(null);
        }
    }


}
