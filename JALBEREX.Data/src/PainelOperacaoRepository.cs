/*
 * Wraps the JALBEREX7590 package procedures for yard panel entries, with one method per procedure.
 * Each method builds a dictionary of named parameters and hands it to the inherited ORM inside
 * Task.Run. Results come back in one of three ways: lists filled from a cursor, a sequence or date
 * read from a separate output dictionary, or nothing at all. The class keeps no state of its own
 * beyond what the base constructor stores. The sequence returned by Inserir or Agendar is the key
 * that Atualizar, Inativar, the two Consultar methods and MoverRegra later take.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Data
{
    /// <summary>
    /// Maintains yard panel entries for truck operations. Entries are identified by company, branch
    /// and the sequence p_sq_entrada. Inserir and Agendar return that sequence.
    /// </summary>
    public class PainelOperacaoRepository : BaseRepository, IPainelOperacaoRepository
    {
        /// <summary>
        /// Both dependencies go straight to BaseRepository; the ORM member every method below calls
        /// is inherited, not declared here.
        /// </summary>
        public PainelOperacaoRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) { }

        /// <summary>
        /// All filter fields are passed through unchanged, including nulls. The cursor here is
        /// named o_cRefCursor, which differs in casing from the repositories using o_cref_cursor.
        /// </summary>
        public async Task<List<PainelOperacao>> Listar(PainelOperacaoFiltro filtro)
        {
            // Task.Run moves the blocking ORM call onto a thread-pool thread, and awaiting it
            // rethrows any exception the ORM raises, so database errors reach the caller at its
            // await.
            return await Task.Run(() =>
            {
                // Keys must match the procedure's parameter names exactly, and the collection
                // initializer throws ArgumentException if a key repeats. Note that
                // p_dt_operacao_inicio and p_dt_operacao_fim are fed from the DtPlanOperacao
                // properties, not from properties with matching names.
                var parameters = new Dictionary<string, object>
                {
                    { "p_cd_empresa",             filtro.CdEmpresa },
                    { "p_cd_filial",              filtro.CdFilial },
                    { "p_sq_entrada",             filtro.SqEntrada },
                    { "p_cd_processo",            filtro.CdProcesso },
                    { "p_cd_etapa",               filtro.CdEtapa },
                    { "p_cd_base_transportador",  filtro.CdBaseTransportador },
                    { "p_cd_estab_transportador", filtro.CdEstabTransportador },
                    { "p_ds_placa_cavalo",        filtro.DsPlacaCavalo },
                    { "p_ds_placa_carreta",       filtro.DsPlacaCarreta },
                    { "p_cd_motorista",           filtro.CdMotorista },
                    { "p_dt_agendamento_inicio",  filtro.DtAgendamentoInicio },
                    { "p_dt_agendamento_fim",     filtro.DtAgendamentoFim },
                    { "p_dt_operacao_inicio",     filtro.DtPlanOperacaoInicio },
                    { "p_dt_operacao_fim",        filtro.DtPlanOperacaoFim },
                    { "p_dt_criacao_inicio",      filtro.DtCriacaoInicio },
                    { "p_dt_criacao_fim",         filtro.DtCriacaoFim },
                    { "p_dt_atualizacao_inicio",  filtro.DtAtualizacaoInicio },
                    { "p_dt_atualizacao_fim",     filtro.DtAtualizacaoFim },
                    { "p_cd_ordem_cgt",           filtro.CdOrdemCgt },
                    { "p_cd_ordem_origem",        filtro.CdOrdemOrigem },
                    { "p_cd_container",           filtro.CdContainer },
                    { "p_id_situacao",            filtro.IdSituacao },
                    { "p_cd_usuario",             filtro.CdUsuario },
                };
                // One list entry is produced for each row the procedure returns through the
                // cursor.
                return ORM.LoadList<PainelOperacao>("JALBEREX7590.Prc_7190_Listar", parameters, "o_cRefCursor", true);
            });
        }

        /// <summary>
        /// Lists entries for a single rule, mapped to PainelOperacaoDTO rather than to the entity.
        /// </summary>
        public async Task<List<PainelOperacaoDTO>> ListarPorRegra(int cdEmpresa, int cdFilial, int cdRegra)
        {
            // Same thread-pool wrapping as Listar, so exceptions surface at the caller's await.
            return await Task.Run(() =>
            {
                // All three values are ints, so none of them can be null, unlike the filter fields
                // in Listar.
                var parameters = new Dictionary<string, object>
                {
                    { "p_cd_empresa",  cdEmpresa  },
                    { "p_cd_filial",   cdFilial   },
                    { "p_cd_regra",    cdRegra    },
                };
                // The cursor name and trailing flag are the same as in Listar; only the procedure
                // and the element type differ.
                return ORM.LoadList<PainelOperacaoDTO>("JALBEREX7590.Prc_7190_ListarPorRegra", parameters, "o_cRefCursor", true);
            });
        }

        /// <summary>
        /// Creates an entry and returns its new sequence number. The situation, stage, planning
        /// date and exit date are not sent; those are set through Atualizar.
        /// </summary>
        public async Task<long> Inserir(PainelOperacao painel)
        {
            // Runs the insert off the calling thread and yields the sequence read from the output
            // dictionary.
            return await Task.Run(() =>
            {
                // Six of these parameters are not sent again by Atualizar: processo gerencial,
                // prestador servico exp, both deadlines, regra and the two org fields. After
                // insertion they cannot be changed through Atualizar, and regra changes go through
                // MoverRegra. The org company and branch are always sent as null from here,
                // whatever painel holds.
                var parameters = new Dictionary<string, object>
                {
                    { "p_cd_empresa",                painel.CdEmpresa },
                    { "p_cd_filial",                 painel.CdFilial },
                    { "p_cd_usuario",                painel.CdUsuario },
                    { "p_cd_programa",               painel.CdPrograma },
                    { "p_dt_agendamento",            painel.DtAgendamento },
                    { "p_cd_processo",               painel.CdProcesso },
                    { "p_cd_posicao_anterior",       painel.CdPosicaoAnterior },
                    { "p_cd_posicao_destino",        painel.CdPosicaoDestino },
                    { "p_id_prioridade",             painel.IdPrioridade },
                    { "p_cd_base_transportador",     painel.CdBaseTransportador },
                    { "p_cd_estab_transportador",    painel.CdEstabTransportador },
                    { "p_nr_digito_transportador",   painel.NrDigitoTransportador },
                    { "p_nm_transportador",          painel.NmTransportador },
                    { "p_cd_motorista",              painel.CdMotorista },
                    { "p_nr_digito_motorista",       painel.NrDigitoMotorista },
                    { "p_nm_motorista",              painel.NmMotorista },
                    { "p_ds_placa_cavalo",           painel.DsPlacaCavalo },
                    { "p_ds_placa_carreta",          painel.DsPlacaCarreta },
                    { "p_cd_container",              painel.CdContainer },
                    { "p_cd_ordem_cgt",              painel.CdOrdemCgt },
                    { "p_nr_csi",                    painel.NrCSI },
                    { "p_cd_processo_gerencial",     painel.CdProcessoGerencial},
                    { "p_cd_empresa_org",            null   },
                    { "p_cd_filial_org",             null   },
                    { "p_cd_ordem_origem",           painel.CdOrdemOrigem },
                    { "p_qt_peso_documento",         painel.QtPesoDocumento },
                    { "p_cd_prestador_servico_exp",  painel.CdPrestadorServicoExp },
                    { "p_dt_deadline_draft",         painel.DtDeadlineDraft },
                    { "p_dt_deadline_gate",          painel.DtDeadlineGate },
                    { "p_ds_pendencias",             painel.DsPendencias },
                    { "p_cd_regra",                  painel.CdRegra },
                };
                // The output value is seeded as a boxed long and read back from the same
                // dictionary after Execute. Convert.ToInt64 turns a null output into 0, so a
                // missing sequence comes back as 0 rather than throwing.
                var paramOut = new Dictionary<string, object> { { "p_sq_entrada", Convert.ToInt64(0) } };
                // This overload takes the output dictionary and an explicit
                // CommandType.StoredProcedure, unlike the two-argument calls used by Atualizar and
                // Inativar.
                ORM.Execute("JALBEREX7590.Prc_7190_Inserir", parameters, paramOut, CommandType.StoredProcedure);
                // painel.SqEntrada is not assigned here, so a caller that goes on to Atualizar
                // must copy the returned value into the entity first. A non-numeric output makes
                // Convert.ToInt64 throw at the caller's await.
                return Convert.ToInt64(paramOut["p_sq_entrada"]);
            });
        }

        /// <summary>
        /// Sends every editable field of the entry, keyed by company, branch and SqEntrada. The
        /// situation, stage, planning date and exit date can only be changed here.
        /// </summary>
        public async Task Atualizar(PainelOperacao painel)
        {
            // Returns a plain Task, so the caller learns of success only through the absence of an
            // exception.
            await Task.Run(() =>
            {
                // Company, branch and SqEntrada form the key and must already be filled, typically
                // with the value returned by Inserir or Agendar. Situation, stage, planning date
                // and exit date appear here but not in Inserir.
                var parameters = new Dictionary<string, object>
                {
                    { "p_cd_empresa",                painel.CdEmpresa },
                    { "p_cd_filial",                 painel.CdFilial },
                    { "p_sq_entrada",                painel.SqEntrada },
                    { "p_id_situacao",               painel.IdSituacao },
                    { "p_cd_usuario",                painel.CdUsuario },
                    { "p_cd_programa",               painel.CdPrograma },
                    { "p_dt_agendamento",            painel.DtAgendamento },
                    { "p_dt_planejamento_operacao",  painel.DtPlanejamentoOperacao },
                    { "p_cd_processo",           painel.CdProcesso },
                    { "p_cd_etapa",              painel.CdEtapa },
                    { "p_cd_posicao_anterior",       painel.CdPosicaoAnterior },
                    { "p_cd_posicao_destino",        painel.CdPosicaoDestino },
                    { "p_id_prioridade",             painel.IdPrioridade },
                    { "p_cd_base_transportador",     painel.CdBaseTransportador },
                    { "p_cd_estab_transportador",    painel.CdEstabTransportador },
                    { "p_nr_digito_transportador",   painel.NrDigitoTransportador },
                    { "p_nm_transportador",          painel.NmTransportador },
                    { "p_cd_motorista",              painel.CdMotorista },
                    { "p_nr_digito_motorista",       painel.NrDigitoMotorista },
                    { "p_nm_motorista",              painel.NmMotorista },
                    { "p_ds_placa_cavalo",           painel.DsPlacaCavalo },
                    { "p_ds_placa_carreta",          painel.DsPlacaCarreta },
                    { "p_cd_container",              painel.CdContainer },
                    { "p_cd_ordem_cgt",              painel.CdOrdemCgt },
                    { "p_nr_csi",                    painel.NrCSI },
                    { "p_qt_peso_documento",         painel.QtPesoDocumento },
                    { "p_ds_pendencias",             painel.DsPendencias },
                    { "p_dt_saida",                  painel.DtSaida },
                    { "p_cd_ordem_origem",           painel.CdOrdemOrigem }
                };
                // No output dictionary is passed, so nothing from the procedure comes back to the
                // caller.
                ORM.Execute("JALBEREX7590.Prc_7190_Atualizar", parameters);
            });
        }

        /// <summary>
        /// Inactivates one entry by its full key. The user and program are passed along with it.
        /// </summary>
        public async Task Inativar(int cdEmpresa, int cdFilial, long sqEntrada, string cdUsuario, string cdPrograma)
        {
            // Same pattern as Atualizar, but keyed only by the three identifying values rather
            // than a whole entity.
            await Task.Run(() =>
            {
                // cdUsuario and cdPrograma are strings passed through unchanged, so a null here is
                // sent as given.
                var parameters = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial",  cdFilial  },
                    { "p_sq_entrada", sqEntrada },
                    { "p_cd_usuario", cdUsuario },
                    { "p_cd_programa",cdPrograma},
                };
                // Nothing is returned; the entry's state after this call is visible only through a
                // later Listar.
                ORM.Execute("JALBEREX7590.Prc_7190_Inativar", parameters);
            });
        }
        
        //agendar 
        public async Task<long> Agendar(PainelOperacao painel)
        {
            // Creates an entry from a smaller field set than Inserir and, like Inserir, returns
            // the new sequence through an output parameter.
            return await Task.Run(() =>
            {
                // Compared with Inserir, this set omits processo, positions, priority, CGT order,
                // CSI, weight and pendencias. It adds p_cd_viagem_dsb_lpe, which no other method
                // here sends.
                var parameters = new Dictionary<string, object>
                {
                    { "p_cd_empresa",                painel.CdEmpresa },
                    { "p_cd_filial",                 painel.CdFilial },
                    { "p_cd_usuario",                painel.CdUsuario },
                    { "p_cd_programa",               painel.CdPrograma },
                    { "p_cd_regra",                  painel.CdRegra },
                    { "p_cd_ordem_origem",           painel.CdOrdemOrigem },
                    { "p_cd_viagem_dsb_lpe",         painel.CdViagemDsbLpe },
                    { "p_dt_agendamento",            painel.DtAgendamento },
                    { "p_cd_base_transportador",     painel.CdBaseTransportador },
                    { "p_cd_estab_transportador",    painel.CdEstabTransportador },
                    { "p_nr_digito_transportador",   painel.NrDigitoTransportador },
                    { "p_nm_transportador",          painel.NmTransportador },
                    { "p_cd_motorista",              painel.CdMotorista },
                    { "p_nr_digito_motorista",       painel.NrDigitoMotorista },
                    { "p_nm_motorista",              painel.NmMotorista },
                    { "p_ds_placa_cavalo",           painel.DsPlacaCavalo },
                    { "p_ds_placa_carreta",          painel.DsPlacaCarreta },
                    { "p_cd_container",              painel.CdContainer }
                };
                // If the output comes back null, Convert.ToInt64 returns 0 instead of a sequence
                // number.
                var paramOut = new Dictionary<string, object> { { "p_sq_entrada", Convert.ToInt64(0) } };
                // Same output-binding overload as Inserir; the seeded long in paramOut is what the
                // ORM reads back after the call.
                ORM.Execute("JALBEREX7590.Prc_7190_Agendar", parameters, paramOut, CommandType.StoredProcedure);
                // As with Inserir, painel.SqEntrada stays unchanged; only the return value carries
                // the new sequence.
                return Convert.ToInt64(paramOut["p_sq_entrada"]);
            });
        }

        //Tempo final de Pesagem
        public async Task<DateTime?> ConsultarPesagemFinal(PainelOperacao painel)
        {
            // Only CdEmpresa, CdFilial and SqEntrada are read from painel, so a partly filled
            // entity with just its key works.
            return await Task.Run(() =>
            {
                // SqEntrada must identify an existing entry; a default of 0 is sent as is.
                var parameters = new Dictionary<string, object>
                {
                    { "p_cd_empresa",                painel.CdEmpresa },
                    { "p_cd_filial",                 painel.CdFilial },
                    { "p_sq_entrada",                painel.SqEntrada }
                };
                // The output is seeded with DateTime.MinValue. Only a null output maps to null. If
                // the value is left at the seed, MinValue is returned rather than null.
                var paramOut = new Dictionary<string, object> { { "p_dt_final_pesagem", DateTime.MinValue } };
                // Execute writes the procedure's output back into paramOut under the same key,
                // which the lines below read.
                ORM.Execute("JALBEREX7590.Prc_7190_ConsultarPesagemFinal", parameters, paramOut, CommandType.StoredProcedure);

                // The result starts as null and is replaced only when the output holds a value.
                DateTime? dtPesagemfinal = null;
                // The check tests for a null reference, so any non-null value, including the
                // MinValue seed, is converted.
                if (paramOut["p_dt_final_pesagem"] != null)
                    dtPesagemfinal = Convert.ToDateTime(paramOut["p_dt_final_pesagem"]);

                // The caller gets null, the converted date, or DateTime.MinValue when the seed was
                // left in place.
                return dtPesagemfinal;
            });
        }

        //Tempo de baixa de Container
        public async Task<DateTime?> ConsultarBaixaContainer(PainelOperacao painel)
        {
            // Follows the same shape as ConsultarPesagemFinal, but it calls RetornaBaixaContainer
            // and reads an output named p_dt_entrada.
            return await Task.Run(() =>
            {
                // Only the three key fields of painel are used here as well.
                var parameters = new Dictionary<string, object>
                {
                    { "p_cd_empresa",                painel.CdEmpresa },
                    { "p_cd_filial",                 painel.CdFilial },
                    { "p_sq_entrada",                painel.SqEntrada }
                };
                // Seeded with DateTime.MinValue, so an output the procedure leaves untouched comes
                // back as MinValue, not null.
                var paramOut = new Dictionary<string, object> { { "p_dt_entrada", DateTime.MinValue } };
                // The output is written back into paramOut by the ORM, as in
                // ConsultarPesagemFinal.
                ORM.Execute("JALBEREX7590.Prc_7190_RetornaBaixaContainer", parameters, paramOut, CommandType.StoredProcedure);

                // The result starts as null and keeps that value only when the output is a null
                // reference.
                DateTime? dtBaixacontainer = null;
                // A null output gives a null result. Any other value goes through
                // Convert.ToDateTime, which throws if it cannot be converted.
                if (paramOut["p_dt_entrada"] != null)
                    dtBaixacontainer = Convert.ToDateTime(paramOut["p_dt_entrada"]);

                // The result is null, the converted date, or MinValue from the seed.
                return dtBaixacontainer;
            });
        }

        /// <summary>
        /// Moves one entry, identified by its sequence alone, to another rule. Company and branch
        /// are not sent.
        /// </summary>
        public async Task MoverRegra(long sqEntrada, int cdRegra, string cdUsuario, string cdPrograma)
        {
            // Runs off the calling thread like the other methods and returns no value.
            await Task.Run(() =>
            {
                // Because company and branch are absent, sqEntrada alone has to pick the entry.
                var parameters = new Dictionary<string, object>
                {
                    { "p_sq_entrada", sqEntrada },
                    { "p_cd_regra",   cdRegra   },
                    { "p_cd_usuario", cdUsuario },
                    { "p_cd_programa",cdPrograma},
                };
                // Both outputs are seeded with null rather than a typed value like the sequence
                // and date outputs above, and the method reads neither after the call.
                var paramOut = new Dictionary<string, object>
                {
                    { "p_id_acao",     null },
                    { "p_ds_mensagem", null },
                };
                // Uses the output-binding overload with CommandType.StoredProcedure so the two
                // outputs are bound.
                ORM.Execute("JALBEREX7590.Prc_7190_MoverRegra", parameters, paramOut, CommandType.StoredProcedure);
            });
        }

        /// <summary>
        /// Moves entries by load order instead of by entry sequence. The load order is a long here
        /// but an int in ValidarPosicaoEmbarque.
        /// </summary>
        public async Task MoverRegraOrdem(long cdOrdemCgt, int cdRegra, string cdUsuario, string cdPrograma)
        {
            // Unlike MoverRegra, the entry is selected by CGT order, and no outputs are declared.
            await Task.Run(() =>
            {
                // Only the load order identifies what is moved; no company, branch or entry
                // sequence is sent.
                var parameters = new Dictionary<string, object>
                {
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                    { "p_cd_regra",     cdRegra    },
                    { "p_cd_usuario",   cdUsuario  },
                    { "p_cd_programa",  cdPrograma },
                };
                // The two-argument Execute is used, so nothing comes back from the procedure.
                ORM.Execute("JALBEREX7590.Prc_7190_MoverRegraOrdem", parameters);
            });
        }

        //Validar Posição Embarque
        public async Task ValidarPosicaoEmbarque(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdOrdemCgt)
        {
            // Returns a plain Task, so completion or an exception at the await is the only signal
            // the caller receives.
            await Task.Run(() =>
            {
                // cdBarraPalete is a string passed unchanged and may be null; cdOrdemCgt is boxed
                // as an int here, while MoverRegraOrdem sends a long under the same parameter
                // name.
                var parameters = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial",  cdFilial  },
                    { "p_cd_barra_palete", cdBarraPalete },
                    { "p_cd_ordem_cgt", cdOrdemCgt },
                };
                // Same two-argument Execute as Atualizar, Inativar and MoverRegraOrdem, with no
                // output dictionary.
                ORM.Execute("JALBEREX7590.Prc_7190_ValidarPosEmbarque", parameters);
            });
        }

    }
}
