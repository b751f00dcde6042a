/*
 * Stores, queries, deletes and processes EDI records. Both list overloads call the repository once
 * per record, in list order, and await each call before starting the next. An empty list does
 * nothing. A null list throws when foreach starts. A failure stops the loop, and the records
 * written before it stay written.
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
    /// EDI records; the list overloads hand each record over to the repository in turn.
    /// </summary>
    public class EdiBusiness : BaseBusiness, IEdiBusiness
    {
        private readonly IEdiRepository EdiRepository;

        public EdiBusiness(IEdiRepository ediRepository)
        {
            this.EdiRepository = ediRepository;
        }

        public async Task<List<Edi>> ConsultarRemessaArm(Edi edi)
        {
            return await EdiRepository.ConsultarRemessaArm(edi);
        }

        public async Task<List<Edi>> ConsultarOrdemRetornoArm(Edi edi)
        {
            return await EdiRepository.ConsultarOrdemRetornoArm(edi);
        }

        /// <summary>
        /// The Edi returned for each insert is discarded; use the single-record overload when the
        /// stored record is needed.
        /// </summary>
        public async Task Inserir(List<Edi> LstEdi)
        {
            foreach (var edi in LstEdi)
            {
                await EdiRepository.Inserir(edi);
            }
        }

        public async Task<Edi> Inserir(Edi edi)
        {
            return await EdiRepository.Inserir(edi);
        }

        public async Task Excluir(Edi edi)
        {
            await EdiRepository.Excluir(edi);
        }

        public async Task Processar(Edi edi)
        {
            await EdiRepository.Processar(edi);
        }

        /// <summary>
        /// Inconsistency records go through their own repository call, not through Inserir.
        /// </summary>
        public async Task InserirInconsistencia(List<Edi> LstEdi)
        {
            foreach (var edi in LstEdi)
            {
                await EdiRepository.InserirInconsistencia(edi);
            }
        }
    }
}
