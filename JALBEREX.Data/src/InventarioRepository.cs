/*
 * Gives the inventory features their database access. Each public method builds a dictionary of
 * named parameters and passes it to the inherited ORM along with the name of a stored procedure in
 * the JALBEREX7542 package, returning the outcome as a Task. Read methods also pass a cursor
 * parameter name and get back mapped entities, write methods only execute, and two methods read
 * values back through an output dictionary. The dictionary keys must match the procedure parameter
 * names exactly, which is why their spellings vary from method to method. Calls are independent
 * and share no state beyond the ORM and environment given to the constructor.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Data
{
    /// <summary>
    /// Implements IInventarioRepository on top of BaseRepository, which supplies the ORM property
    /// that every method here calls.
    /// </summary>
    public class InventarioRepository : BaseRepository, IInventarioRepository
    {
        #region SQL

        /// <summary>
        /// Oracle query that evaluates a package function through the single-row dual table; the
        /// four bind names after the colons are the keys ValidarPermissaoGanhoPorUsuario must
        /// supply.
        /// </summary>
        private const string SQLFunValidarPermissaoGanho = @"select JALBEREX7542.FunValidarPermissaoGanho(:p_cd_empresa, :p_cd_filial, :p_cd_inventario, :p_cd_usuario) from dual ";
        #endregion

        /// <summary>
        /// Both dependencies go straight to BaseRepository; this class keeps no instance fields of
        /// its own.
        /// </summary>
        public InventarioRepository(IORM orm, JALBEREXEnvironment env)
            : base(orm, env) { }

        /// <summary>
        /// Lists the inventories of one company and branch.
        /// </summary>
        public Task<List<Inventario>> Listar(int cdEmpresa, int cdFilial)
        {
            // The ORM calls are synchronous, so each method wraps its work in Task.Run to run it
            // on the thread pool; a database exception surfaces when the returned task is awaited,
            // not when the method is called.
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial }
                };
                // Name of the procedure's output cursor parameter; the ORM reads the rows from it
                // and maps each row to an Inventario.
                var refCursor = "o_cRefCursor";

                return ORM.LoadList<Inventario>("JALBEREX7542.PrcListarInventario", paramSql, refCursor);
            });
        }

        /// <summary>
        /// Lists the storage chambers tied to one inventory as EstocagemFisica rows, keyed by
        /// company, branch and inventory.
        /// </summary>
        public Task<List<EstocagemFisica>> ListarCamaras(int cdEmpresa, int cdFilial, int cdInventario)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_inventario", cdInventario }
                };
                var refCursor = "o_cRefCursor";

                return ORM.LoadList<EstocagemFisica>("JALBEREX7542.PrcListarCamaraInventario", paramSql, refCursor);
            });
        }

        /// <summary>
        /// Looks up one detail record by pallet barcode; it uses Load instead of LoadList, so a
        /// single InventarioDetalhe is expected back.
        /// </summary>
        public Task<InventarioDetalhe> ObterDetalhePalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_inventario", cdInventario },
                    { "p_cd_barra_palete", cdBarraPalete }
                };
                var refCursor = "o_cRefCursor";

                return ORM.Load<InventarioDetalhe>("JALBEREX7542.PrcObterInventarioDetPalete", paramSql, refCursor);
            });
        }

        /// <summary>
        /// Same kind of lookup as ObterDetalhePalete but keyed by the box barcode under
        /// p_cd_barra_volume and served by a different procedure.
        /// </summary>
        public Task<InventarioDetalhe> ObterDetalheCaixa(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraVolume)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_inventario", cdInventario },
                    { "p_cd_barra_volume", cdBarraVolume }
                };
                var refCursor = "o_cRefCursor";

                return ORM.Load<InventarioDetalhe>("JALBEREX7542.PrcObterInventarioDetCaixa", paramSql, refCursor);
            });
        }


        /// <summary>
        /// Lists the boxes on a pallet. Unlike its neighbours it sends no company or branch, and
        /// the barcode key is p_cd_barra rather than p_cd_barra_palete.
        /// </summary>
        public Task<List<InventarioDetalhe>> ListarCaixasPalete(int cdInventario, string cdBarraPalete)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>()
                {
                    { "p_cd_inventario", cdInventario },
                    { "p_cd_barra", cdBarraPalete }
                };
                var refCursor = "o_cRefCursor";

                return ORM.LoadList<InventarioDetalhe>("JALBEREX7542.PrcConsultarCaixaPalete", paramSql, refCursor);
            });
        }
        /// <summary>
        /// Returns the per-volume date rows of a pallet within an inventory as a list of
        /// InventarioDetalheVolume entries.
        /// </summary>
        public Task<List<InventarioDetalheVolume>> ObterDatasPaleteVolume(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_inventario", cdInventario },
                    { "p_cd_barra_palete", cdBarraPalete }
                };
                var refCursor = "o_cRefCursor";

                return ORM.LoadList<InventarioDetalheVolume>("JALBEREX7542.PrcObterInventarioDatas", paramSql, refCursor);
            });
        }
        /// <summary>
        /// Loads a pallet by barcode for a company and branch, with no inventory code in the
        /// parameters.
        /// </summary>
        public Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_barra_palete", cdBarraPalete }
                };
                var refCursor = "o_cRefCursor";
                return ORM.Load<Palete>("JALBEREX7542.PrcObterPalete", paramSql, refCursor);
            });
        }

        /// <summary>
        /// Adds a pallet to an inventory. The stock location and sublocation are nullable and are
        /// passed through unchanged, so a caller may leave them unset; the user code travels under
        /// p_id_usuario.
        /// </summary>
        public Task InserirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int? cdLocalEstoque, int? cdSublocalEstoque)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_inventario", cdInventario },
                    { "p_cd_barra_palete", cdBarraPalete },
                    { "p_id_usuario", cdUsuario },
                    { "p_cd_local_estoque", cdLocalEstoque },
                    { "p_cd_sublocal_estoque", cdSublocalEstoque }
                };
                ORM.Execute("JALBEREX7542.PrcInserirPaleteInventario", paramSql);
            });
        }

        /// <summary>
        /// Removes a pallet from an inventory, keyed by company, branch, inventory and pallet
        /// barcode; nothing is returned.
        /// </summary>
        public Task ExcluirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_inventario", cdInventario },
                    { "p_cd_barra_palete", cdBarraPalete }
                };
                ORM.Execute("JALBEREX7542.PrcExcluirPaleteInventario", paramSql);
            });
        }

        /// <summary>
        /// Asks the database to generate a pallet for a box and returns the resulting pallet
        /// barcode; here the user goes under p_cd_usuario, not p_id_usuario.
        /// </summary>
        public Task<string> GerarPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraVolume, string cdUsuario)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>()
                {
                   { "p_cd_empresa", cdEmpresa },
                   { "p_cd_filial", cdFilial },
                   { "p_cd_inventario", cdInventario },
                   { "p_cd_barra_volume", cdBarraVolume },
                   { "p_cd_usuario", cdUsuario }
                };

                // Output parameters live in a separate dictionary whose entry starts as null and
                // is read back after Execute, which is why this overload also takes
                // CommandType.StoredProcedure.
                var paramRet = new Dictionary<string, object>()
                {
                    { "p_cd_barra_palete", null },
                };

                ORM.Execute("JALBEREX7542.PrcGerarPalete", paramSql, paramRet, CommandType.StoredProcedure);

                // The barcode is taken from the output dictionary after the procedure has run and
                // converted to a string.
                return paramRet["p_cd_barra_palete"].ToString();
            });
        }

        /// <summary>
        /// Checks the pallet against the position's capacity rules and returns whatever message
        /// text the procedure writes to its output parameter.
        /// </summary>
        public Task<string> ValidarQuantidadePaletePosicao(int cdEmpresa, int cdFilial, int cdInventario, int cdPosicao, string cdBarraPalete)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>()
                {
                   { "p_cd_empresa", cdEmpresa },
                   { "p_cd_filial", cdFilial },
                   { "p_cd_inventario", cdInventario },
                   { "p_cd_estocagem_posicao", cdPosicao },
                   { "p_cd_barra_palete", cdBarraPalete }
                };

                var paramRet = new Dictionary<string, object>() { { "p_ds_retorno", null } };
                ORM.Execute("JALBEREX7542.PrcValidarQtdPaletePosicao", paramSql, paramRet, CommandType.StoredProcedure);

                // Returns the message only when the output entry is not null; a null entry makes
                // the method return null instead of the text "".
                return paramRet["p_ds_retorno"] != null ? paramRet["p_ds_retorno"].ToString() : null;
            });
        }

        /// <summary>
        /// Assigns an inventory pallet to a storage position, recording the user under
        /// p_id_usuario.
        /// </summary>
        public Task AtualizarEstocagemPosicao(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, int cdEstocagemPosicao, string cdUsuario)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>()
                {
                   { "p_cd_empresa", cdEmpresa },
                   { "p_cd_filial", cdFilial },
                   { "p_cd_inventario", cdInventario },
                   { "p_cd_barra_palete", cdBarraPalete },
                   { "p_cd_estocagem_posicao", cdEstocagemPosicao },
                   { "p_id_usuario", cdUsuario },
                };

                ORM.Execute("JALBEREX7542.PrcAtualizarEstocagemPosicao", paramSql);
            });
        }

        #region Contagem Inventário

        /// <summary>
        /// Records a count. Most values come from the detail entity, using its Final weight and
        /// piece fields; isFisicoCorreto and ReiniciarContagem are booleans sent as numbers, so
        /// isFisicoCorreto = true becomes p_qt_fisico_correto = 1 and false becomes 0.
        /// </summary>
        public Task AtualizarContagem(InventarioDetalhe invDet, bool isFisicoCorreto)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", invDet.CdEmpresa },
                    { "p_cd_filial", invDet.CdFilial },
                    { "p_cd_inventario", invDet.CdInventario },
                    { "p_qt_fisico_correto", isFisicoCorreto ? 1 : 0 },
                    { "p_cd_barra_palete", invDet.CdBarraPalete },
                    { "p_cd_barra_volume", invDet.CdBarraVolume },
                    { "p_dt_producao", invDet.DtProducao },
                    { "p_qt_peso", invDet.QtPesoLiquidoFinal },
                    { "p_qt_volume", invDet.QtPecasVolumeFinal },
                    { "p_contagem", invDet.QtContagemPalete },
                    { "p_cd_estocagem_posicao", invDet.CdEstocagemPosicao },
                    { "p_id_usuario", invDet.CdUsuario },
                    { "p_id_reiniciar_contagem", invDet.ReiniciarContagem ? 1 : 0 },
                    { "p_cd_turno", invDet.CdTurno },
                    { "p_dt_inicio_validade", invDet.DtInicioValidade }
                };

                ORM.Execute("JALBEREX7542.PrcAtualizarContagem", paramSql);
            });
        }

        /// <summary>
        /// Records a zero count for a pallet, sending only company, branch, inventory, pallet
        /// barcode, count number and user, with no quantities.
        /// </summary>
        public Task AtualizarContagemZero(InventarioDetalhe invDet)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>();
                paramSql.Add("p_cd_empresa", invDet.CdEmpresa);
                paramSql.Add("p_cd_filial", invDet.CdFilial);
                paramSql.Add("p_cd_inventario", invDet.CdInventario);
                paramSql.Add("p_cd_barra_palete", invDet.CdBarraPalete);
                paramSql.Add("p_contagem", invDet.QtContagemPalete);
                paramSql.Add("p_id_usuario", invDet.CdUsuario);

                ORM.Execute("JALBEREX7542.PrcAtualizarContagemZero", paramSql);
            });
        }

        #endregion

        /// <summary>
        /// Inserts a volume on a pallet using the entity's Final pieces and net weight plus its
        /// dates and shift; no box barcode is sent.
        /// </summary>
        public Task InserirVolume(InventarioDetalhe invDet)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>();
                paramSql.Add("p_cd_empresa", invDet.CdEmpresa);
                paramSql.Add("p_cd_filial", invDet.CdFilial);
                paramSql.Add("p_cd_inventario", invDet.CdInventario);
                paramSql.Add("p_cd_barra_palete", invDet.CdBarraPalete);
                paramSql.Add("p_dt_inicio_validade", invDet.DtInicioValidade);
                paramSql.Add("p_dt_producao", invDet.DtProducao);
                paramSql.Add("p_cd_turno", invDet.CdTurno);
                paramSql.Add("p_qt_volume", invDet.QtPecasVolumeFinal);
                paramSql.Add("p_qt_peso", invDet.QtPesoLiquidoFinal);
                paramSql.Add("p_contagem", invDet.QtContagemPalete);
                paramSql.Add("p_id_usuario", invDet.CdUsuario);

                ORM.Execute("JALBEREX7542.PrcInserirVolumeInventario", paramSql);
            });
        }

        /// <summary>
        /// Inserts a box, identified by its volume barcode, onto a pallet in the inventory.
        /// </summary>
        public Task InserirCaixa(InventarioDetalhe invDet)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>();
                paramSql.Add("p_cd_empresa", invDet.CdEmpresa);
                paramSql.Add("p_cd_filial", invDet.CdFilial);
                paramSql.Add("p_cd_inventario", invDet.CdInventario);
                paramSql.Add("p_cd_barra_palete", invDet.CdBarraPalete);
                paramSql.Add("p_cd_barra_volume", invDet.CdBarraVolume);
                paramSql.Add("p_id_usuario", invDet.CdUsuario);
                // The stock location is always sent as null from this method, whatever the entity
                // holds.
                paramSql.Add("p_cd_local_estoque", null);

                ORM.Execute("JALBEREX7542.PrcInserirCaixaInventario", paramSql);
            });
        }


        /// <summary>
        /// Lists the stock locations offered as destinations for a company and branch.
        /// </summary>
        public Task<List<LocalEstoque>> ListarLocalEstoqueDestino(int cdEmpresa, int cdFilial)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                };
                var refCursor = "o_cRefCursor";

                return ORM.LoadList<LocalEstoque>("JALBEREX7542.PrcListarLocalEstoqueDestino", paramSql, refCursor);
            });
        }


        /// <summary>
        /// Sets the stock location and sublocation of an inventory pallet; unlike InserirPalete,
        /// both are plain ints here and cannot be passed as null.
        /// </summary>
        public Task AtualizarLocalEstoquePalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int cdLocalEstoque, int cdSublocalEstoque)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>()
                {
                   { "p_cd_empresa", cdEmpresa },
                   { "p_cd_filial", cdFilial },
                   { "p_cd_inventario", cdInventario },
                   { "p_cd_barra_palete", cdBarraPalete },
                   { "p_id_usuario", cdUsuario },
                   { "p_cd_local_estoque", cdLocalEstoque },
                   { "p_cd_sublocal_estoque", cdSublocalEstoque }
                };

                ORM.Execute("JALBEREX7542.PrcAtualizarLocalEstoquePalete", paramSql);
            });
        }

        #region Ganho Inventario

        /// <summary>
        /// Evaluates the function in SQLFunValidarPermissaoGanho for the user and inventory; any
        /// result above zero counts as permission, so 1 gives true and 0 gives false.
        /// </summary>
        public Task<bool> ValidarPermissaoGanhoPorUsuario(int cdEmpresa, int cdFilial, int cdInventario, string cdUsuario)
        {
            return Task.Run(() =>
            {
                var param = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_inventario", cdInventario },
                    { "p_cd_usuario", cdUsuario }
                };

                return ORM.ExecuteScalar<int>(SQLFunValidarPermissaoGanho, param) > 0;
            });
        }

        /// <summary>
        /// Registers an inventory gain for an item. The keys here are uppercase, and the quantities
        /// come from the entity's Inicial fields rather than the Final fields used by the count
        /// methods.
        /// </summary>
        public Task InserirGanho(InventarioDetalhe dados)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>();
                paramSql.Add("P_CD_EMPRESA", dados.CdEmpresa);
                paramSql.Add("P_CD_FILIAL", dados.CdFilial);
                paramSql.Add("P_CD_INVENTARIO", dados.CdInventario);
                paramSql.Add("P_CD_ITEM", dados.CdItem);
                paramSql.Add("P_CD_LOCAL_ESTOQUE", dados.CdLocalEstoque);
                paramSql.Add("P_CD_SUBLOCAL_ESTOQUE", dados.CdSubLocalEstoque);
                paramSql.Add("P_CD_ESTOCAGEM_POSICAO", dados.CdEstocagemPosicao);
                paramSql.Add("P_DT_PRODUCAO", dados.DtProducao);
                paramSql.Add("P_CD_TURNO", dados.CdTurno);
                paramSql.Add("P_QT_PECAS_VOLUME", dados.QtPecasVolumeInicial);
                paramSql.Add("P_QT_PESO_LIQUIDO", dados.QtPesoLiquidoInicial);
                paramSql.Add("P_QT_PESO_BRUTO", dados.QtPesoBrutoInicial);
                // Tare is always sent as zero, regardless of the entity.
                paramSql.Add("P_QT_TARA", 0);
                paramSql.Add("P_CD_BARRA_PALETE", dados.CdBarraPalete);
                paramSql.Add("P_ID_USUARIO", dados.CdUsuario);
                paramSql.Add("P_DT_INICIO_VALIDADE", dados.DtInicioValidade);
                // SIF number and production lot come straight from the entity with no checks here.
                paramSql.Add("P_NR_SIF", dados.NrSIF);
                paramSql.Add("P_NR_LOTE_PRODUCAO", dados.NrLoteProducao);

                ORM.Execute("JALBEREX7542.PrcInserirGanhoInventario", paramSql);
            });
        }

        #endregion

        #region Transporte

        /// <summary>
        /// Updates the storage position of a pallet for a company and branch; no inventory code is
        /// sent, only the pallet barcode, position and user.
        /// </summary>
        public Task AtualizarEnderecoPaleteInventarioAtivo(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPosicao, string cdUsuario)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_barra_palete", cdBarraPalete },
                    { "p_cd_estocagem_posicao", cdPosicao },
                    { "p_id_usuario", cdUsuario }
                };

                ORM.Execute("JALBEREX7542.PrcUpdEnderecoPaleteInvAtivo", paramSql);
            });
        }

        #endregion
    }
}
