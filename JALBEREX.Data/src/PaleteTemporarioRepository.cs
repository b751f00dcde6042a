/*
 * Provides async insert, delete, situation-change and list operations for temporary pallet records
 * through stored procedures of package JALBEREX7521. Each method packs its arguments into a
 * dictionary keyed by the procedure's parameter names. It then runs the blocking ORM call inside
 * Task.Run, so database errors reach the caller at the await. Records are addressed by company,
 * branch, pallet barcode, volume barcode and third-party pallet barcode.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using JALBEREX.Core.Domain;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Data
{
    public class PaleteTemporarioRepository : BaseRepository, IPaleteTemporarioRepository
    {
        public PaleteTemporarioRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) { }

        /// <summary>
        /// Inserir Palete Temporario 
        /// </summary>
        /// <param name="palete">Palete</param>
        /// <returns></returns>
        public async Task Inserir(PaleteTemporario palete)
        {
            await Task.Run(() =>
            {
                // Twelve values are copied from the entity, among them the scale weight, weighing
                // date, platform, IdFaixa and third-party pallet barcode; none is checked before
                // the call.
                var paramns = new Dictionary<string, object>()
                                {
                                    { "p_cd_empresa", palete.CdEmpresa },
                                    { "p_cd_filial", palete.CdFilial },
                                    { "p_cd_barra_palete", palete.CdBarraPalete },
                                    { "p_cd_barra_volume", palete.CdBarraVolume},
                                    { "p_qt_peso_balanca", palete.QtPesoBalanca},
                                    { "p_dt_pesagem", palete.DtPesagem},
                                    { "p_cd_plataforma", palete.CdPlataforma},
                                    { "p_id_situacao_palete", palete.IdSituacaoPalete},
                                    { "p_cd_usuario", palete.CdUsuario},
                                    { "p_cd_item", palete.CdItem},
                                    { "p_id_faixa", palete.IdFaixa},
                                    { "p_cd_palete_terceiro", palete.CdPaleteTerceiro}
                                };

                this.ORM.Execute("JALBEREX7521.PrcInserirPaleteTmp", paramns);

            });

        }

        /// <summary>
        /// Excluir Palete Temporario 
        /// </summary>
        /// <param name="cdEmpresa">Empresa</param>
        /// <param name="cdFilial">Filial</param>
        /// <param name="cdBarraPalete">Barra do Palete</param>
        /// <param name="cdBarraVolume">Barra do Volume</param>
        /// <param name="cdPaleteTerceiro">Barra do Palete de terceiro</param>
        /// <returns></returns>
        public async Task Excluir(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdBarraVolume, string cdPaleteTerceiro)
        {
            await Task.Run(() =>
            {
                // Removal sends all five identifying values as given, and which rows they select
                // is decided by the procedure, not by this code.
                var paramns = new Dictionary<string, object>()
                                {
                                    { "p_cd_empresa", cdEmpresa },
                                    { "p_cd_filial", cdFilial },
                                    { "p_cd_barra_palete", cdBarraPalete },
                                    { "p_cd_barra_volume", cdBarraVolume },
                                    { "p_cd_palete_terceiro", cdPaleteTerceiro }
                                };

                this.ORM.Execute("JALBEREX7521.PrcExcluirPaleteTmp", paramns);

            });

        }


        public async Task AlterarSituacao(int cdEmpresa, int cdFilial, string cdPaleteTerceiro,
                                                int idSituacaoPalete, string cdUsuario, string dsSituacao,
                                                string cdBarraVolume)
        {
            await Task.Run(() =>
            {
                // Sends the new situation code with its description, and the user goes as
                // p_id_usuario, while Inserir sends the user as p_cd_usuario.
                var paramns = new Dictionary<string, object>()
                                {
                                    { "p_cd_empresa", cdEmpresa },
                                    { "p_cd_filial", cdFilial },
                                    { "p_cd_barra_palete", cdPaleteTerceiro },//A palele temporario usa o mesmo cod. da barra do terceiro
                                    { "p_id_situacao_palete", idSituacaoPalete },
                                    { "p_id_usuario", cdUsuario },
                                    { "p_ds_situacao", dsSituacao },
                                    { "p_cd_barra_volume", cdBarraVolume }
                                };

                this.ORM.Execute("JALBEREX7521.PrcAlterarPaletTemporario", paramns);
            });
        }





        /// <summary>
        /// Consultar Palete Temporario 
        /// </summary>
        /// <param name="cdEmpresa">Empresa</param>
        /// <param name="cdFilial">Filial</param>
        /// <param name="cdBarraPalete">Barra do Palete</param>
        /// <param name="cdBarraVolume">Barra do Volume</param>
        /// <param name="cdPaleteTerceiro">Barra do Palete de terceiro</param>
        /// <param name="idSituacaoPalete">Situação do Palete</param>
        /// <returns>Lista de paletes temporários</returns>
        public async Task<List<PaleteTemporario>> Listar(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdBarraVolume, string cdPaleteTerceiro, int? idSituacaoPalete)
        {

            return await Task.Run(() =>
            {
                // idSituacaoPalete is nullable, and any string argument may be null; each value is
                // stored in the dictionary as given.
                var paramns = new Dictionary<string, object>()
                                {
                                    { "p_cd_empresa", cdEmpresa },
                                    { "p_cd_filial", cdFilial },
                                    { "p_cd_barra_palete", cdBarraPalete },
                                    { "p_cd_barra_volume", cdBarraVolume },
                                    { "p_cd_palete_terceiro", cdPaleteTerceiro },
                                    { "p_id_situacao_palete", idSituacaoPalete }
                                };

                // This cursor name has an underscore, o_cRef_Cursor, unlike the o_cRefCursor used
                // by PlataformaRepository, and it must match the procedure's output parameter.
                string refcursor = "o_cRef_Cursor";
                return this.ORM.LoadList<PaleteTemporario>("JALBEREX7521.PrcListarPaleteTmp", paramns, refcursor, true);
            });

        }


    }
}
