/*
 * Lists weighing platforms by running the JALBEREX7522 procedure named in SQLSelectPlataforma
 * through the ORM on a thread-pool thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using JALBEREX.Core.Domain;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.RepositoryContract;


namespace JALBEREX.Data
{
    public class PlataformaRepository : BaseRepository, IPlataformaRepository
    {
        public PlataformaRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) { }

        /// <summary>
        /// Despite the SQL prefix, this holds a procedure name; LoadList runs it and maps its
        /// o_cRefCursor rows to Plataforma objects.
        /// </summary>
        private const string SQLSelectPlataforma = "JALBEREX7522.PrcListaPlataformaTipoEquip";

        /// <summary>
        /// Lista Plataformas de pesagem
        /// </summary>
        /// <param name="cdEmpresa">Empresa</param>
        /// <param name="cdFilial">Filial</param>
        /// <param name="somentePesagemSuino">Somente pesagens de suíno</param>
        /// <returns>Coleção de plataformas</returns>
        public async Task<IEnumerable<IPlataforma>> Listar(int cdEmpresa, int cdFilial, bool somentePesagemSuino, string usuario, TipoEquipamentoEnum tipoEquipamento, string cdPrograma = null )
        {

            return await Task.Run(() =>
            {
                var paramns = new Dictionary<string, object>();
                paramns.Add("p_empresa", cdEmpresa);
                paramns.Add("p_filial", cdFilial);
                // The enum goes as its underlying integer and the boolean as 1 or 0, and
                // cdPrograma is null whenever a caller omits it.
                paramns.Add("p_cd_tipo_equipamento", (int)tipoEquipamento);
                paramns.Add("p_pesagem_suino", somentePesagemSuino ? 1 : 0);
                paramns.Add("p_cd_usuario", usuario);
                paramns.Add("p_cd_programa", cdPrograma);

                string refcursor = "o_cRefCursor";
                // The Plataforma collection is returned as IEnumerable<IPlataforma>, so callers
                // see only the interface.
                return this.ORM.LoadList<Plataforma>(SQLSelectPlataforma, paramns, refcursor, true);
            });

        }

    }
}
