/*
 * Looks up movement reasons, either one by reason code with company, branch and item, or lists of
 * them for a program. Listings can be scoped further by user, or by company, branch and item.
 * Every method forwards to the business object with no transaction.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class MotivoMovimentoService : BaseService, IMotivoMovimentoService
    {
        /// <summary>
        /// Set only in the constructor and used by every method.
        /// </summary>
        private IMotivoMovimentoBusiness MotivoMovimentoBusiness;
                                
        public MotivoMovimentoService(IUnitOfWork unit, IMotivoMovimentoBusiness motivoMovimentoBusiness) : base(unit)
        {                                   
            this.MotivoMovimentoBusiness = motivoMovimentoBusiness;
        }

        /// <summary>
        /// The reason code is the first parameter, before company and branch, unlike the other
        /// methods' ordering.
        /// </summary>
        public async Task<MotivoMovimento> Obter(int cdMotivo, int cdEmpresa, int cdFilial, int cdItem)
        {            
            return await this.MotivoMovimentoBusiness.Obter(cdMotivo, cdEmpresa, cdFilial, cdItem);            
        }

        /// <summary>
        /// Lists the reasons allowed for a program, with no user or site filter.
        /// </summary>
        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma)
        {
            return await this.MotivoMovimentoBusiness.ListarPorPrograma(cdPrograma);
        }

        /// <summary>
        /// Same listing narrowed by user; the string overload is chosen by the second string
        /// argument.
        /// </summary>
        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(string cdPrograma, string cdUsuario)
        {
            return await this.MotivoMovimentoBusiness.ListarPorPrograma(cdPrograma, cdUsuario);
        }

        /// <summary>
        /// Listing scoped by company, branch and item, with the program between them as in the
        /// business signature.
        /// </summary>
        public async Task<IEnumerable<IMotivoMovimento>> ListarPorPrograma(int cdEmpresa, int cdFIlial, string cdPrograma,int cdItem)
        {
            return await this.MotivoMovimentoBusiness.ListarPorPrograma(cdEmpresa, cdFIlial, cdPrograma,cdItem);
        }
    }
}      
