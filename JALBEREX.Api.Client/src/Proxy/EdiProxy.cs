/*
 * Client proxy for IEdiService that POSTs EDI records to the "edi" address. The two Consultar
 * methods send a single Edi as the request body and read back a list, while the two Inserir
 * methods send a whole list and discard the response by asking for Object.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using JALBEREX.Services;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.DTO;

namespace JALBEREX.Api.Client.Proxy
{
    public class EdiProxy : ClientBase, IEdiService
    {
        public EdiProxy() : base(ClientConfig.BASEURL + "edi") { }

        public async Task<List<Edi>> ConsultarRemessaArm(Edi edi)
        {
            return await this.PostAsync<List<Edi>>(edi, "ConsultarRemessaArm");
        }

        public async Task<List<Edi>> ConsultarOrdemRetornoArm(Edi edi)
        {
            return await this.PostAsync<List<Edi>>(edi, "ConsultarOrdemRetornoArm");
        }

        public async Task Inserir(List<Edi> LstEdi)
        {
            await this.PostAsync<Object>(LstEdi, "Inserir");
        }

        public async Task InserirInconsistencia(List<Edi> LstEdi)
        {
            await this.PostAsync<Object>(LstEdi, "InserirInconsistencia");
        }
    }
}
