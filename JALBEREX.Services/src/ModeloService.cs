using JALBEREX.Core.Domain.Business;
using JALBEREX.Common;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    /// <summary>
    /// Serviço de exemplo para utilização de Commit/Rollback
    /// </summary>
    public class ModeloService : BaseService, IModeloService
    {
        /// <summary>
        /// Template showing how a service combines several business objects under one unit of work.
        /// </summary>
        private IUsuarioBusiness UsuarioBusiness;

        private IPaleteBusiness PaleteBusiness;

    
        /// <summary>
        /// Construtor responsável pela criação do serviço de exmplo
        /// </summary>
        /// <param name="unit">Objeto responsável pelo gerencimento da transação</param>
        /// <param name="usuarioBusiness">Objeto Business responsável pela regra de negócio de usuário</param>
        /// <param name="paleteBusiness">Objeto Business responsável pela regra de negócio de palete</param>
        public ModeloService(IUnitOfWork unit, IUsuarioBusiness usuarioBusiness, IPaleteBusiness paleteBusiness) : base(unit)
        {                        
            this.UsuarioBusiness = usuarioBusiness;            
            this.PaleteBusiness = paleteBusiness;            
        }

        /// <summary>
        /// Insere o acesso do usuário ao programa dentro de uma transação
        /// </summary>
        /// <param name="cdPrograma">Nome do programa</param>
        /// <param name="cdUsuario">Código do usuário logado</param>
        /// <returns></returns>
        public async Task InserirComTransacao(string cdPrograma, string cdUsuario)
        {
            try
            {                
                this.UnitOfWork.BeginTransaction();
                // This insert uses fixed values and is rolled back on the next line, so it is
                // never persisted.
                await this.UsuarioBusiness.InserirAcesso("JALBEREX0000", "USUARIO1");
                //Apenas para demonstração de rollback
                this.UnitOfWork.Rollback();

                // A new transaction must be opened after the rollback before any further write can
                // be committed.
                this.UnitOfWork.BeginTransaction();
                await this.UsuarioBusiness.InserirAcesso(cdPrograma, cdUsuario);
                this.UnitOfWork.Commit();
            }
            catch (Exception exc)
            {
                // Reached from either transaction. It rolls back whichever one is open when the
                // exception occurs.
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }
        
    }
}
