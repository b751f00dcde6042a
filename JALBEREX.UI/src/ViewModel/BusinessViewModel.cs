/*
 * Returns the physical storage locations for the current platform, and falls back to every
 * location of the logged-in branch when the platform gives none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;

namespace JALBEREX.UI.ViewModel
{
    public class BusinessViewModel : BaseViewModel
    {
        public async Task<List<EstocagemFisica>> PopularLocalEstocagem()
        {
            var EnderecoService = DependencyContainer.Get<IEnderecoService>();

            var lstEstocagemFisica = new List<EstocagemFisica>();
            if (this.PlataformaAtual != null)
            {
                if (this.PlataformaAtual.Camaras == null || this.PlataformaAtual.Camaras.Count() == 0)
                {
                    lstEstocagemFisica = await EnderecoService.ListarLocalEstocagemPlataforma(FilialLogada.CdEmpresa, FilialLogada.Codigo, PlataformaAtual.Codigo);
                }
                else
                {
                    // The `as` cast yields null when Camaras is not a List<EstocagemFisica>. The
                    // check below treats that like an empty list and runs the branch-wide query.
                    lstEstocagemFisica = PlataformaAtual.Camaras as List<EstocagemFisica>;
                }
            }
            if (lstEstocagemFisica == null || lstEstocagemFisica.Count == 0)
            {
                lstEstocagemFisica = await EnderecoService.ListarLocalEstocagem(FilialLogada.CdEmpresa, FilialLogada.Codigo);
            }
            return lstEstocagemFisica;
        }
    }
}
