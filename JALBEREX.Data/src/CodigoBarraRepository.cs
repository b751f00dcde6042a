/*
 * Reads and writes barcode-related records through Oracle functions and procedures in the
 * JALBEREX7521 package, via the ORM inherited from BaseRepository. Each method builds a dictionary
 * of named parameters whose keys match the bind variables or procedure arguments. It then runs the
 * blocking ORM call inside Task.Run, so the database work happens on a thread-pool thread and the
 * caller awaits it. Scalar functions are called as "select ... from dual" text. Procedures are
 * called by name, and row results are read from the out cursor named "o_cRefCursor". The methods
 * share no state beyond the ORM and environment handed to the base constructor, so they can be
 * called in any order.
 */
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
    public class CodigoBarraRepository : BaseRepository, ICodigoBarraRepository
    {
        /// <summary>
        /// Hands the ORM and environment to BaseRepository; every method below reaches the database
        /// only through the inherited this.ORM.
        /// </summary>
        public CodigoBarraRepository(IORM orm, JALBEREXEnvironment env)
            : base(orm, env)
        {
        }

        private const string SQLSelectPrefixoCb = "JALBEREX7521.PrcListarPrefixoCB";
        
        /// <summary>
        /// The colon-prefixed names are Oracle bind variables; the dictionary keys in
        /// RetornarCbSequencial must equal them without the colon, or the binding fails.
        /// </summary>
        private const string SQLFunRetornarCbPorSequencial = @"select JALBEREX7521.FunRetornarCbPorSequencial(:p_cd_empresa, :p_cd_filial, :p_tipo_cb, :p_sequencia) from dual";        
	
        private const string SQLFFunValidarTipoCB = @"select JALBEREX7521.FunValidarTipoCB(:p_codigo_barra) from dual";

        private const string SQLFunGerarCBTemporario = @"select JALBEREX7521.FunGerarCB(:p_cd_empresa, :p_cd_filial, :p_tipo, :p_cd_item, :p_cd_faixa, :p_sif) from dual";

        /// <summary>
        /// Resolves a code from a sequence number by calling FunRetornarCbPorSequencial and
        /// returning its single scalar value as a string.
        /// </summary>
        public async Task<string> RetornarCbSequencial(int cdEmpresa, int cdFilial, TipoCodigoBarraEnum idTipoCB, string cdSequencia)
        {
            return await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
					{"p_cd_empresa", cdEmpresa},
					{"p_cd_filial", cdFilial},
					{"p_tipo_cb", (int)idTipoCB},
					{"p_sequencia", cdSequencia}					
                };
		
                return this.ORM.ExecuteScalar<string>(SQLFunRetornarCbPorSequencial, parametrosEntrada);
            });
        }

        public async Task<TipoCodigoBarraEnum> ValidarTipoCodigoBarra(string cdBarra)
        {
            return await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                    { "p_codigo_barra", cdBarra }
                };
		
                // The function's numeric result is cast directly to TipoCodigoBarraEnum; a C# enum
                // cast accepts any int, so a value with no matching member still comes back as
                // that raw number.
                return (TipoCodigoBarraEnum)this.ORM.ExecuteScalar<int>(SQLFFunValidarTipoCB, parametrosEntrada);
            });
        }

        /// <summary>
        /// Lists prefixes filtered by idSituacao through the PrcListarPrefixoCB procedure, mapping
        /// each row of the out cursor to a PrefixoCodigoBarra.
        /// </summary>
        public async Task<IEnumerable<PrefixoCodigoBarra>> ListarPrefixoCodigoBarra(int idSituacao)
        {
             return await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                    { "p_id_situacao", idSituacao }                      
                };

                string nomeCursorRetorno = "o_cRefCursor";

                return this.ORM.LoadList<PrefixoCodigoBarra>(CodigoBarraRepository.SQLSelectPrefixoCb, parametrosEntrada, nomeCursorRetorno, true);
            });
        }

        /// <summary>
        /// Builds a temporary code through FunGerarCB; nrSif is nullable and is put in the
        /// dictionary as-is, so a missing value reaches the function as a null argument.
        /// </summary>
        public async Task<string> GerarCBTemporario(int cdEmpresa, int cdFilial, int idTipo, int cdItem, int cdFaixa, int? nrSif)
        {
            return await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                    {"p_cd_empresa", cdEmpresa},{"p_cd_filial", cdFilial},{"p_tipo", idTipo},
                    {"p_cd_item", cdItem},{"p_cd_faixa", cdFaixa},{"p_sif", nrSif}
                };

                return this.ORM.ExecuteScalar<string>(SQLFunGerarCBTemporario, parametrosEntrada);
            });
        }

        /// <summary>
        /// Uses Load rather than LoadList, so the cursor from PrcRetornaCbTemporario is mapped to a
        /// single CodigoBarra, looked up by company, branch and the volume code.
        /// </summary>
        public async Task<CodigoBarra> ObterCBTemporario(int cdEmpresa, int cdFilial, string cdBarraVolume)
        {
            return await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                   {"p_cd_empresa", cdEmpresa},{"p_cd_filial", cdFilial},{"p_cb", cdBarraVolume}
                };

                string nomeCursorRetorno = "o_cRefCursor";

                return this.ORM.Load<CodigoBarra>("JALBEREX7521.PrcRetornaCbTemporario", parametrosEntrada, nomeCursorRetorno, true);
            });
        }

        public async Task<string> RetornaQtdePrevisaoCbTemporario(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdRastreabilidade)
        {
            return await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                   {"p_cd_empresa", cdEmpresa},{"p_cd_filial", cdFilial},{"p_dt_producao", dtProducao},
                   {"p_cd_rastreabilidade", cdRastreabilidade}
                };

                // The function text is written inline here rather than as a constant; its bind
                // names must still match the dictionary keys above it.
                return this.ORM.ExecuteScalar<string>(@"select JALBEREX7521.FunRetornaQtdePrevisaoCbTemporario(:p_cd_empresa, :p_cd_filial, :p_dt_producao, :p_cd_rastreabilidade) from dual", parametrosEntrada);
            });
        }

        /// <summary>
        /// Runs PrcAtualizaCbTemporario for its side effect only; no value is read back, and a
        /// database error surfaces as an exception when the returned task is awaited.
        /// </summary>
        public async Task AtualizaCbTemporio(int cdEmpresa, int cdFilial, int Rastreab, string CdBarraVolume, DateTime DtInicioEmbalagem, string cdUsuario)
        {
            await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                   {"p_cd_empresa", cdEmpresa},{"p_cd_filial", cdFilial},{"p_rastreabilidade", Rastreab},
                   { "p_cd_barra_volume", CdBarraVolume },{ "p_dt_inicio_embalagem", DtInicioEmbalagem },{ "p_id_usuario", cdUsuario }
                };

                this.ORM.Execute("JALBEREX7521.PrcAtualizaCbTemporario", parametrosEntrada);
            });
        }

        public async Task InserirCBTemporario(CodigoBarra cbTemp)
        {
            await Task.Run(() =>
            {
                // Reads cbTemp.Etiqueta.Codigo while building the dictionary, so Etiqueta must be
                // non-null or a NullReferenceException is raised before PrcInsereCBTemporario is
                // called.
                var parametrosEntrada = new Dictionary<string, object>
                {
                   {"p_cd_empresa", cbTemp.CdEmpresa},{"p_cd_filial", cbTemp.CdFilial},{"p_cb", cbTemp.CdBarraVolume},
                   {"p_cd_item", cbTemp.CdItem},{"p_dt_producao", cbTemp.DtProducao},{"p_cd_usuario", cbTemp.CdUsuario},
                   {"p_cd_etiqueta", cbTemp.Etiqueta.Codigo},{"p_cd_turno", cbTemp.CdTurno},{"p_dt_validade", cbTemp.DtValidade},
                   {"p_nr_ordem_producao", cbTemp.CdOrdemProducao},{"p_id_martelo_abate", cbTemp.IdMartelo},
                   {"p_dt_inicio_validade", cbTemp.DtInicioValidade},{"p_id_envio_vp", cbTemp.IdEnvioVp},{"qt_peso", cbTemp.QtPesoProducao},
                   {"p_cd_plataforma", cbTemp.CdPlataforma},{"p_nr_lote_interno", cbTemp.NrLoteInterno},{"p_status", cbTemp.IdStatus},
                   {"p_nr_lote_producao", cbTemp.NrLoteProducao},{"p_nr_shipping_mark", cbTemp.NrShippingMark},{ "p_cd_programa", cbTemp.CdPrograma}
                };

                this.ORM.Execute("JALBEREX7521.PrcInsereCBTemporario", parametrosEntrada);
            });
        }
    }
}
