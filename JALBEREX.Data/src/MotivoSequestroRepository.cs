/*
 * Reads hold reasons and the holds recorded on pallets and boxes, and adds, changes or removes one
 * box hold. The two reason lookups each take a single code and read cursor o_cRefCursor: one loads
 * a single MotivoSequestro, and the other loads the list linked to a movement reason. The pallet
 * and box listings read MotivoSequestroVolume rows instead. The insert, change and remove calls
 * send a box key, stock location, reason, remark and user to procedures that return no rows. Every
 * method builds its own parameter map and wraps its synchronous ORM call in Task.Run, so calls
 * keep no state apart from the ORM.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
    /// <summary>
    /// This class reads hold reasons and adds, changes or removes holds. The pallet and box calls
    /// use package JALBEREX7521, and the reason lookups use JALBEREX7520.
    /// </summary>
    public class MotivoSequestroRepository : BaseRepository, IMotivoSequestroRepository
    {

        public MotivoSequestroRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) { }
        /// <summary>
        /// Uses Load rather than LoadList, so the result is a single MotivoSequestro for the given
        /// hold-reason code, not a list.
        /// </summary>
        public async Task<MotivoSequestro> Obter(int cdMotivo)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_motivo", cdMotivo);
                string output = "o_cRefCursor";
                return ORM.Load<MotivoSequestro>(
                    "JALBEREX7520.PrcBuscarMotivoSequestro",
                    parameters, output, true);
            });
        }

        /// <summary>
        /// Takes a movement-reason code, not a hold-reason code, and sends it as p_cd_motivo_mvt.
        /// The rows the procedure returns come back as a List of MotivoSequestro.
        /// </summary>
        public async Task<List<MotivoSequestro>> ListarPorMovimento(int cdMotivoMovimento)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_motivo_mvt", cdMotivoMovimento);
                string output = "o_cRefCursor";
                return ORM.LoadList<MotivoSequestro>(
                                                    "JALBEREX7520.PrcListaMotivoSequestro",
                                                    parameters, output, true);
            });
        }

        /// <summary>
        /// Lists the holds on one pallet, found by its barcode within a company and branch. This
        /// call and the box listing pass false as the last LoadList argument, while both
        /// JALBEREX7520 lookups in this class pass true.
        /// </summary>
        public async Task<List<MotivoSequestroVolume>> ListarMotivoSequestroPalete(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_barra_palete", cdBarraPalete);
                // The cursor name here is o_cRef_Cursor, not o_cRefCursor as in the JALBEREX7520
                // calls. It is handed to the ORM as the output name, so it follows this procedure
                // rather than the rest of the file.
                string output = "o_cRef_Cursor";
                return ORM.LoadList<MotivoSequestroVolume>(
                                                    "JALBEREX7521.P7163_ListarMotivoPalete",
                                                    parameters, 
                                                    output,
                                                    false);
            });
        }

        /// <summary>
        /// Lists the holds on one box. The box is identified by seven values: company, branch,
        /// item, barcode, dtAbate, production date and shift. The same seven values lead the
        /// parameter maps of the remove, change and insert calls below. dtAbate is sent under the
        /// name p_dt_inicio_validade, and that mapping is repeated in each of those calls.
        /// </summary>
        public async Task<List<MotivoSequestroVolume>> ListarMotivoSequestroVolume(int cdEmpresa
                                                                             , int cdFilial
                                                                             , int cdItem
                                                                             , string cdBarraVolume
                                                                             , DateTime dtAbate
                                                                             , DateTime dtProducao
                                                                             , int cdTurno)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_item", cdItem);
                parameters.Add("p_cd_barra_volume", cdBarraVolume);
                parameters.Add("p_dt_inicio_validade", dtAbate);
                parameters.Add("p_dt_producao", dtProducao);
                parameters.Add("p_cd_turno", cdTurno);
                string output = "o_cRef_Cursor";
                return ORM.LoadList<MotivoSequestroVolume>(
                                                    "JALBEREX7521.P7163_ListarMotivoVolume",
                                                    parameters,
                                                    output,
                                                    false);
            });
        }

        /// <summary>
        /// Removes one hold from a box. Besides the box key, it identifies the hold by
        /// nrSequenciaMSV, stock location and hold reason. nrSequenciaMSV is nullable and is added
        /// to the map even when it has no value. The argument spelled dtProduao carries the
        /// production date and is sent as p_dt_producao.
        /// </summary>
        public async Task ExcluirMotivoSequestro(int cdEmpresa
                                       , int cdFilial
                                       , int cdItem
                                       , string cdBarraVolume
                                       , DateTime dtAbate
                                       , DateTime dtProduao
                                       , int cdTurno
                                       , int? nrSequenciaMSV
                                       , int cdLocalEstoque
                                       , int cdMotivoSequestro
                                       , string dsObservacao
                                       , string cdUsuario)
        {
            
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_item", cdItem);
                parameters.Add("p_cd_barra_volume", cdBarraVolume);
                parameters.Add("p_dt_inicio_validade", dtAbate);
                parameters.Add("p_dt_producao", dtProduao);
                parameters.Add("p_cd_turno", cdTurno);
                parameters.Add("p_nr_sequencia", nrSequenciaMSV);
                parameters.Add("p_cd_local_estoque", cdLocalEstoque);
                parameters.Add("p_cd_motivo_sequestro", cdMotivoSequestro);
                parameters.Add("p_ds_observacao", dsObservacao);
                parameters.Add("p_cd_usuario", cdUsuario);
                // Execute is given only the procedure name and the parameter map. By contrast,
                // LogRepository also passes an output map and CommandType.StoredProcedure.
                ORM.Execute("JALBEREX7521.P7163_ExcluirMotivo", parameters);
            });
            
        }

        /// <summary>
        /// Changes a box hold in a single procedure call. Each Origem value goes into an _org
        /// parameter and each Destino value into a _dst parameter, for both the stock location and
        /// the hold reason. Swapping an origin argument with its destination therefore asks the
        /// procedure for the reverse change.
        /// </summary>
        public async Task AlterarMotivoSequestro(int cdEmpresa
                                       , int cdFilial
                                       , int cdItem
                                       , string cdBarraVolume
                                       , DateTime dtAbate
                                       , DateTime dtProduao
                                       , int cdTurno
                                       , int? nrSequenciaMSV
                                       , int cdLocalEstoqueOrigem
                                       , int cdLocalEstoqueDestino
                                       , int cdMotivoSequestroOrigem
                                       , int cdMotivoSequestroDestino
                                       , string dsObservacao
                                       , string cdUsuario)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_item", cdItem);
                parameters.Add("p_cd_barra_volume", cdBarraVolume);
                parameters.Add("p_dt_inicio_validade", dtAbate);
                parameters.Add("p_dt_producao", dtProduao);
                parameters.Add("p_cd_turno", cdTurno);
                // The sequence is nullable here too and is sent under the same p_nr_sequencia name
                // used by the remove call.
                parameters.Add("p_nr_sequencia", nrSequenciaMSV);
                parameters.Add("p_cd_local_estoque_org", cdLocalEstoqueOrigem);
                parameters.Add("p_cd_local_estoque_dst", cdLocalEstoqueDestino);
                parameters.Add("p_cd_motivo_sequestro_org", cdMotivoSequestroOrigem);
                parameters.Add("p_cd_motivo_sequestro_dst", cdMotivoSequestroDestino);
                parameters.Add("p_ds_observacao", dsObservacao);
                parameters.Add("p_cd_usuario", cdUsuario);

                ORM.Execute("JALBEREX7521.P7163_AlterarMotivo", parameters);
            });
        }

        /// <summary>
        /// Adds a new hold to a box. Unlike the remove and change calls, it takes no sequence
        /// number. cdMotivoSequestroAnt is nullable and is sent as p_cd_motivo_sequestro_ant
        /// whether or not it holds a value.
        /// </summary>
        public async Task InserirMotivoSequestro(int cdEmpresa
                                       , int cdFilial
                                       , int cdItem
                                       , string cdBarraVolume
                                       , DateTime dtAbate
                                       , DateTime dtProduao
                                       , int cdTurno
                                       , int cdLocalEstoque
                                       , int cdMotivoSequestro
                                       , int? cdMotivoSequestroAnt
                                       , string dsObservacao
                                       , string cdUsuario)
        {
            await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_item", cdItem);
                parameters.Add("p_cd_barra_volume", cdBarraVolume);
                parameters.Add("p_dt_inicio_validade", dtAbate);
                parameters.Add("p_dt_producao", dtProduao);
                parameters.Add("p_cd_turno", cdTurno);
                parameters.Add("p_cd_local_estoque", cdLocalEstoque);
                parameters.Add("p_cd_motivo_sequestro", cdMotivoSequestro);
                parameters.Add("p_cd_motivo_sequestro_ant", cdMotivoSequestroAnt);
                parameters.Add("p_ds_observacao", dsObservacao);
                parameters.Add("p_cd_usuario", cdUsuario);
                
                // Like the other write calls in this class, this returns nothing. Any failure
                // reported by the procedure surfaces only through whatever Execute throws, which
                // the awaiting caller receives.
                ORM.Execute("JALBEREX7521.P7163_InserirMotivo", parameters);
            });
        }

    }
}
