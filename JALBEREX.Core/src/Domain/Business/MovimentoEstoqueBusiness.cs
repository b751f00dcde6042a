/*
 * Records stock movements by passing each one unchanged to the repository, either as a plain
 * movement or as a pallet movement; nothing is checked or altered here.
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
    /// Stock movements; every member hands over to the repository.
    /// </summary>
    public class MovimentoEstoqueBusiness : BaseBusiness, IMovimentoEstoqueBusiness
    {
        /// <summary>
        /// The only dependency; both members forward through it.
        /// </summary>
        private readonly IMovimentoEstoqueRepository MovimentoEstoqueRepository;

        public MovimentoEstoqueBusiness(IMovimentoEstoqueRepository movimentoEstoqueRepository)
        {
            this.MovimentoEstoqueRepository = movimentoEstoqueRepository;
        }

        public async Task InserirMovimento(MovimentoEstoque movimento)
        {
            await MovimentoEstoqueRepository.InserirMovimento(movimento);
        }

        public async Task InserirMovimentoPalete(MovimentoEstoque movimento)
        {
            await MovimentoEstoqueRepository.InserirMovimentoPalete(movimento);
        }
    }
}
