/*
 * Looks up the warehouse layout: storage places, aisles, boxes, positions and docks. The list and
 * single-row methods fill name-keyed parameter dictionaries and call procedures through the
 * inherited ORM, naming the ref cursor to map. The filters narrow level by level: aisles need a
 * storage place, and boxes need a storage place and an aisle. One method merges a box cursor and a
 * position cursor into one Box. Scalar lookups run SQL text constants that call database functions
 * and convert the single result to an int, or to a bool for the user restriction check. No state
 * is shared between calls.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.RepositoryContract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
    /// <summary>
    /// Queries for storage locations, aisles, boxes, positions and docks, mostly in package
    /// JALBEREX7523. Scalar lookups call database functions through a one-row select from dual.
    /// </summary>
    public class EnderecoRepository : BaseRepository, IEnderecoRepository
    {
        /// <summary>
        /// The base class keeps the ORM and environment that every query below uses through ORM.
        /// </summary>
        public EnderecoRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env)
        {
        }
        /// <summary>
        /// Calls the function in JALBEREX7593 with named notation, so each function parameter is
        /// tied to its bind variable by name. Every key in SugerirPosicao's dictionary must match
        /// one of these bind names, without the colon. Selecting from dual yields exactly one row
        /// holding the function's result.
        /// </summary>
        private const String SQLFunSugerirPosicao = "select JALBEREX7593.FunSugerirPosicao( p_cd_empresa                 => :p_cd_empresa,  p_cd_filial                  => :p_cd_filial,  p_cd_item                    => :p_cd_item,  p_cd_mercado                 => :p_cd_mercado,  p_cd_local_estocagem         => :p_cd_local_estocagem,  p_cd_estocagem_posicao       => :p_cd_estocagem_posicao,  p_cd_tipo_movimentacao       => :p_cd_tipo_movimentacao,  p_qt_peso                    => :p_qt_peso,  p_cd_estocagem_posicao_atual => :p_cd_estocagem_posicao_atual,  p_nr_sif                     => :p_nr_sif,  p_id_tipo_posicao            => :p_id_tipo_posicao ) from dual ";
        /// <summary>
        /// Lists the storage places of one company and branch, with no further filter.
        /// </summary>
        public async Task<List<EstocagemFisica>> ListarLocalEstocagem(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial }
                    };

                var cursorName = "o_cRefCursor";
                return ORM.LoadList<EstocagemFisica>("JALBEREX7523.PrcListaLocalEstocagem", parametros, cursorName, true);
            });
        }

        /// <summary>
        /// Same entity as ListarLocalEstocagem, but filtered by platform through a different
        /// procedure.
        /// </summary>
        public async Task<List<EstocagemFisica>> ListarLocalEstocagemPlataforma(int cdEmpresa, int cdFilial, int cdPlataforma)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_plataforma", cdPlataforma }
                    };

                var cursorName = "o_cRefCursor";
                return ORM.LoadList<EstocagemFisica>("JALBEREX7523.PrcListaCamaraPlataforma", parametros, cursorName, true);
            });
        }

        /// <summary>
        /// An aisle is only meaningful inside a storage place, so cdLocalEstocagem is required
        /// along with company and branch.
        /// </summary>
        public async Task<List<Rua>> ListarRua(int cdEmpresa, int cdFilial, int cdLocalEstocagem)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_local_estocagem", cdLocalEstocagem }
                    };

                var cursorName = "o_cRefCursor";
                return ORM.LoadList<Rua>("JALBEREX7523.PrcListarRua", parametros, cursorName, true);
            });
        }

        /// <summary>
        /// Boxes are filtered by storage place and aisle; Int32 here is the same type as int.
        /// </summary>
        public async Task<List<Box>> ListarBox(int cdEmpresa, int cdFilial, int cdLocalEstocagem, Int32 cdRua)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_local_estocagem", cdLocalEstocagem },
                        { "p_cd_estocagem_rua", cdRua }
                    };

                var cursorName = "o_cRefCursor";
                return ORM.LoadList<Box>("JALBEREX7523.PrcListarBox", parametros, cursorName, true);
            });

        }

        /// <summary>
        /// cdRua, cdBox and nrNivel may be null and are passed through as null, leaving that level
        /// unfiltered or handled as the procedure decides.
        /// </summary>
        public async Task<List<Posicao>> ListarPosicao(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int? cdRua, int? cdBox, Int32? nrNivel, TipoPosicaoEnum idTipo, bool idSomenteDisponivel)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_local_estocagem", cdLocalEstocagem},
                        { "p_cd_estocagem_rua", cdRua },
                        { "p_cd_estocagem_box", cdBox },
                        { "p_nr_nivel", nrNivel },
                        { "p_tipo_posicao", (int)idTipo },
                        { "p_somente_disponivel",  idSomenteDisponivel ? 1 : 0}
                    };

                var cursorName = "o_cRefCursor";
                return ORM.LoadList<Posicao>("JALBEREX7523.PrcListarPosicao", parametros, cursorName, true);
            });
        }

        public async Task<List<Posicao>> ListarPosicaoPorItem(Int32 cdEmpresa, Int32 cdFilial, Int32 cdItem)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_item", cdItem }
                    };

                // This procedure returns its rows in o_cRefCursorPosicao rather than o_cRefCursor,
                // and the cursor name must match exactly.
                var cursorName = "o_cRefCursorPosicao";
                return ORM.LoadList<Posicao>("JALBEREX7523.PrcListaEstocagemPosicaoItem", parametros, cursorName, true);
            });
        }

        /// <summary>
        /// Docks are returned as Posicao rows, so they share the position entity and mapping.
        /// </summary>
        public async Task<List<Posicao>> ListarDocas(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial }
                    };

                var cursorName = "o_cRefCursor";
                return ORM.LoadList<Posicao>("JALBEREX7523.PrcListarDocas", parametros, cursorName, true);
            });
        }

        public async Task<Posicao> ObterPosicao(Int32 cdEmpresa, Int32 cdFilial, Int32 cdPosicao)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_estocagem_posicao", cdPosicao }
                    };

                var cursorName = "o_cRefCursorPosicao";
                // Load maps a single Posicao instead of a list from the named cursor.
                return ORM.Load<Posicao>("JALBEREX7523.PrcRetornaEstocagemPosicao", parametros, cursorName, true);
            });

        }

        /// <summary>
        /// Same lookup as ObterPosicao, but keyed by the position's barcode string instead of its
        /// numeric code.
        /// </summary>
        public async Task<Posicao> ObterPosicaoCB(Int32 cdEmpresa, Int32 cdFilial, String cdBarraPosicao)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_barra_posicao", cdBarraPosicao }
                    };

                var cursorName = "o_cRefCursor";
                return ORM.Load<Posicao>("JALBEREX7523.PrcConsultarPosicaoCB", parametros, cursorName, true);
            });

        }

        /// <summary>
        /// idSomenteAtivos defaults to false, which sends 0 under p_somente_disponivel.
        /// </summary>
        public async Task<Box> ObterBoxPorPosicao(Int32 cdEmpresa, Int32 cdFilial, Int32 cdPosicao, bool idSomenteAtivos = false)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parametros = new Dictionary<string, object>
                    {
                        { "p_cd_empresa", cdEmpresa },
                        { "p_cd_filial", cdFilial },
                        { "p_cd_estocagem_posicao", cdPosicao },
                        { "p_somente_disponivel", idSomenteAtivos ? 1 : 0}
                    };

                // The first cursor is mapped to Box and the second to Posicao, following the order
                // of the generic arguments to LoadMultiple.
                var cursorName = new String[] { "o_cRefCursorBox", "o_cRefCursorPosicao" };
                return ORM.LoadMultiple<Box, Posicao, Box>("JALBEREX7523.PrcBuscaEstocagemBoxPorPosicao", parametros, cursorName, true, (box, pos) => {
                    // Every position is attached to the first box only. For example, one box and
                    // five positions give that box five more entries in ListaPosicao. If the box
                    // cursor is empty, f is null and the positions are discarded.
                    Box f = box.FirstOrDefault();
                    if (f != null)
                    {
                        f.ListaPosicao.AddRange(pos);
                    }
                    // The whole box list is returned, and the outer FirstOrDefault picks the same
                    // first box, or null when no box row came back.
                    return box;
                }).FirstOrDefault();

            });

        }

        /// <summary>
        /// qtPesoBruto is sent as p_qt_peso. cdEstocagemPosicaoAtual is a string, while
        /// cdEstocagemPosicao is a nullable int, and both go to the function unchanged.
        /// </summary>
        public async Task<int> SugerirPosicao(int cdEmpresa, int cdFilial, int cdItem, String cdMercado, int? cdLocalEstocagem, int? cdEstocagemPosicao, int? cdTipoMovimentacao, decimal? qtPesoBruto, String cdEstocagemPosicaoAtual, int? nrSIF, int? cdTipoPosicao)
        {
            return await Task.Run(() =>
            {
                var param = new Dictionary<String, Object> {
                { "p_cd_empresa", cdEmpresa},
                { "p_cd_filial", cdFilial },
                { "p_cd_item"  , cdItem   },
                { "p_cd_mercado", cdMercado},
                { "p_cd_local_estocagem", cdLocalEstocagem},
                { "p_cd_estocagem_posicao", cdEstocagemPosicao},
                { "p_cd_tipo_movimentacao", cdTipoMovimentacao},
                { "p_qt_peso", qtPesoBruto},
                { "p_cd_estocagem_posicao_atual", cdEstocagemPosicaoAtual},
                { "p_nr_sif", nrSIF},
                { "p_id_tipo_posicao", cdTipoPosicao}
            };

                // ExecuteScalar converts the function's single result to int, which becomes the
                // suggested position code.
                return ORM.ExecuteScalar<int>(SQLFunSugerirPosicao, param);
            });
        }
        /// <summary>
        /// Positional call: the order of bind variables in this text, not the dictionary keys,
        /// decides which function parameter receives each value.
        /// </summary>
        private const String SQLFunRestricaoUsuarioArmazenagem = "select JALBEREX7523.FunRestricaoUsuarioArmazenagem(:p_cd_empresa, :p_cd_filial, :p_cd_local_estocagem, :p_cd_estocagem_rua, :p_cd_usuario) from dual ";
        public async Task<bool> RetornaRestricaoUsuarioArmazenagem(UsuarioRestricaoArmazenagem usuario)
        {
            return await Task.Run(() =>
            {
                var param = new Dictionary<String, Object> {
                { "p_cd_empresa", usuario.CdEmpresa},
                { "p_cd_filial", usuario.CdFilial },
                { "p_cd_local_estocagem", usuario.CdLocalEstocagem},
                { "p_cd_estocagem_rua", usuario.CdEstocagemRua},
                { "p_cd_usuario", usuario.CdUsuario }
            };

                // The numeric result is turned into a flag: 0 or any negative value gives false,
                // and 1 or more gives true.
                return ORM.ExecuteScalar<int>(SQLFunRestricaoUsuarioArmazenagem, param) > 0;
            });
        }

        /// <summary>
        /// The storage place is optional and is passed as null when not given.
        /// </summary>
        private const String SQLFunRetornarPosicaoPicking = "select JALBEREX7523.FunRetornarPosicaoPicking(:p_cd_empresa, :p_cd_filial, :p_cd_local_estocagem) from dual ";
        public async Task<int> RetornaPosicaoPicking(int cdEmpresa, int cdFilial, int? cdLocalEstocagem)
        {
            return await Task.Run(() =>
            {
                var param = new Dictionary<String, Object> {
                { "p_cd_empresa", cdEmpresa},
                { "p_cd_filial", cdFilial },
                { "p_cd_local_estocagem", cdLocalEstocagem}
            };
                return ORM.ExecuteScalar<int>(SQLFunRetornarPosicaoPicking, param);
            });
        }
        /// <summary>
        /// idTipo is a plain int here, whereas ListarPosicao takes a TipoPosicaoEnum and casts it.
        /// </summary>
        private const String SQLFunRetornarPosicaoPorTipo = "select JALBEREX7523.FunRetornarPosicaoPorTipo(:P_CD_EMPRESA, :P_CD_FILIAL, :P_ID_TIPO) from dual";
        public async Task<int> RetornarPosicaoPorTipo(int cdEmpresa, int cdFilial, int idTipo)
        {
            return await Task.Run(() =>
            {
                var param = new Dictionary<String, Object> {
                { "p_cd_empresa", cdEmpresa},
                { "p_cd_filial", cdFilial },
                { "p_id_tipo", idTipo}
                };
                return ORM.ExecuteScalar<int>(SQLFunRetornarPosicaoPorTipo, param);

            });
        }

        /// <summary>
        /// Named-notation call. idPosFinal becomes 1 or 0 before binding, since the parameter
        /// dictionary carries a number for it.
        /// </summary>
        private const String SQLFunTranselevArmItem = "select JALBEREX7523.Transelev_Pos_Arm_Item( p_cd_empresa => :p_cd_empresa,  p_cd_filial => :p_cd_filial,  p_cd_item => :p_cd_item,  p_id_pos_final => :p_id_pos_final ) from dual ";
        public async Task<int> ObterPosicaoArmazItemTranselevador(int cdEmpresa, int cdFilial, int cdItem, bool idPosFinal)
        {
            return await Task.Run(() =>
            {
                var param = new Dictionary<String, Object> {
                { "p_cd_empresa", cdEmpresa},
                { "p_cd_filial", cdFilial },
                { "p_cd_item", cdItem},
                { "p_id_pos_final", idPosFinal ? 1 : 0 }
                };
                return ORM.ExecuteScalar<int>(SQLFunTranselevArmItem, param);

            });
        }

        /// <summary>
        /// Given an origin position, the function returns a destination position code, read as an
        /// int through the one-row select.
        /// </summary>
        private const String SQLFunTranselevPosicaoDestino = "select JALBEREX7523.Transelev_Pos_Destino( p_cd_empresa => :p_cd_empresa,  p_cd_filial => :p_cd_filial,  p_cd_posicao_origem => :p_cd_posicao_origem ) from dual ";
        public async Task<int> ObterPosicaoDestinoTranselevador(int cdEmpresa, int cdFilial, int cdPosicaoOrigem)
        {
            return await Task.Run(() =>
            {
                var param = new Dictionary<String, Object> {
                { "p_cd_empresa", cdEmpresa},
                { "p_cd_filial", cdFilial },
                { "p_cd_posicao_origem", cdPosicaoOrigem }
                };
                return ORM.ExecuteScalar<int>(SQLFunTranselevPosicaoDestino, param);

            });
        }
    }
}
