/*
 * Pulls reading records from RFID reader devices over HTTP and stores them through SickTdcBL.
 * IntegrarApontamentos finds the equipment registered under this machine's name and takes the RFID
 * readers on its platform. It sends one GET per reader in Codigo order and saves each successful
 * response body. Failed responses and exceptions are written to the log through LogBL, and the
 * method returns true only when no failure occurred. The log helpers swallow their own errors, so
 * a logging failure never replaces the caller's outcome.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using System;

namespace JALBEREX.Services
{
    public class SickTdcService : BaseService, ISickTdcService
    {
        readonly ISickTdcBusiness SickTdcBL;
        readonly IEquipamentoService EquipamentoService;
        readonly ILogBusiness LogBL;
        /// <summary>
        /// This value is stamped as the program code on every log row written here.
        /// </summary>
        private readonly string CdPrograma = "JALBEREX.API";

        public SickTdcService(IUnitOfWork unit, ISickTdcBusiness business, IEquipamentoService equipamentoService, ILogBusiness logBL) : base(unit)
        {
            this.SickTdcBL = business;
            this.EquipamentoService = equipamentoService;
            this.LogBL = logBL;
        }

        public async Task<bool> IntegrarApontamentos(CancellationToken stoppingToken, int cdEmpresa, int cdFilial, bool sucesso)
        {
            string nmOperacao = "SICK TDC - APONTAMENTOS";

            try
            {
                // This throws when the machine has no equipment record or its platform has no RFID
                // reader. Both cases land in the catch below, are logged and make the method
                // return false.
                var listaLeitorRfid = await ListarLeitorRfid(cdEmpresa, cdFilial);

                // One client is used for every reader in the loop and is disposed after the last
                // one.
                using (var client = new HttpClient())
                {
                    string urlBase = AppSettings.Machine.SickTdc.Url + AppSettings.Machine.SickTdc.Apontamentos.Url;
                    // The incoming sucesso only picks the request flag: true sends "0" and false
                    // sends "1". It is then reset to true so it can hold this run's result.
                    string req = sucesso == true ? "0" : "1";
                    sucesso = true;

                    // Readers are queried one at a time in ascending Codigo order. A failed
                    // response does not stop the loop, but an exception does, and the readers
                    // after it are not queried.
                    foreach (var leitorRfid in listaLeitorRfid.OrderBy(x => x.Codigo))
                    {
                        // For example, with DsStringConexao "3" and sucesso passed in as false,
                        // "{counter}" becomes "3" and "{req}" becomes "1".
                        string url = urlBase
                            .Replace("{counter}", leitorRfid.DsStringConexao)
                            .Replace("{req}", req);

                        var response = await client.GetAsync(url);

                        if (response.IsSuccessStatusCode)
                        {
                            var content = await response.Content.ReadAsStringAsync();
                            await this.SickTdcBL.InserirApontamentos(cdEmpresa, cdFilial, leitorRfid.Codigo, content);
                        }
                        else
                        {
                            // The log text is the status code and reason phrase joined by " - ".
                            // Because obj is null, the helper appends only a newline.
                            await InserirLogErro(cdEmpresa, cdFilial, nmOperacao, string.Format("{0} - {1}", response.StatusCode, response.ReasonPhrase), null);
                            sucesso = false;
                        }
                    }                
                }
            }
            catch (Exception ex)
            {
                await InserirLogErro(cdEmpresa, cdFilial, nmOperacao, ex.Message, null);
                sucesso = false;
            }

            return sucesso;
        }

        async Task<List<Equipamento>> ListarLeitorRfid(int cdEmpresa, int cdFilial)
        {
            // The equipment is looked up by Environment.MachineName, so the result depends on
            // which host runs the service.
            var totem = await EquipamentoService.Consultar(cdEmpresa, cdFilial, Environment.MachineName);
            totem = totem ?? throw new JALBEREXException("Equipamento não encontrado.");

            var listAux = await EquipamentoService.ListarPorPlataforma(cdEmpresa, cdFilial, totem.CdPlataforma);

            // RemoveAll changes the list returned by ListarPorPlataforma in place and keeps only
            // the LeitorRFID entries.
            listAux.RemoveAll(x => x.TipoEquipamento != TipoEquipamentoEnum.LeitorRFID);

            if (listAux.Count == 0)
            {
                throw new JALBEREXException("Equipamento / Leitores RFID não encontrados na plataforma: " + totem.CdPlataforma);
            }

            return listAux;
        }

        async Task InserirLogProcessamento(int cdEmpresa, int cdFilial, string nmOperacao)
        {
            try
            {
                var nrDocumento01 = "SUCESSO";
                Log entityLog = new Log
                {
                    DsLog = "Processamento",
                    CdEmpresa = cdEmpresa,
                    CdFilial = cdFilial,
                    CdPrograma = CdPrograma,
                    NmDocumento01 = nmOperacao,
                    NrDocumento01 = nrDocumento01
                };

                await this.LogBL.Inserir(entityLog);
            }
            catch { }
        }

        /// <summary>
        /// When obj is given, its JSON is appended on a new line. Any failure while inserting the
        /// log is swallowed, so it cannot disturb the caller's own error handling.
        /// </summary>
        async Task InserirLogErro(int cdEmpresa, int cdFilial, string nmOperacao, string dsLog, object obj)
        {
            try
            {
                var nrDocumento01 = "ERRO";

                dsLog += Environment.NewLine + (obj != null ? JsonConvert.SerializeObject(obj) : string.Empty);

                Log entityLog = new Log
                {
                    DsLog = dsLog,
                    CdEmpresa = cdEmpresa,
                    CdFilial = cdFilial,
                    CdPrograma = CdPrograma,
                    NmDocumento01 = nmOperacao,
                    NrDocumento01 = nrDocumento01
                };

                await this.LogBL.Inserir(entityLog);
            }
            catch { }
        }
    }
}
