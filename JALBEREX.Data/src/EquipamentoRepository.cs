/*
 * Looks up equipment records for a company and branch by calling stored procedures through the ORM
 * held by the base class. Each method builds a parameter dictionary and names the cursor,
 * "o_cRefCursor", that the rows are read from. It then runs the synchronous ORM call inside
 * Task.Run so callers can await it. The class keeps no state beyond the ORM and environment passed
 * to the base constructor.
 */
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common.ORM;
using JALBEREX.Common;

namespace JALBEREX.Data
{
    public class EquipamentoRepository : BaseRepository, IEquipamentoRepository
    {
        public EquipamentoRepository(JALBEREX.Common.IORM orm, JALBEREXEnvironment env) : base(orm, env)
        {
        }

        public async Task<Equipamento> Consultar(int cdEmpresa, int cdFilial, string nmEquipamento)
        {
            return await Task.Run(() => {
                Dictionary<string, object> parameters = new Dictionary<string, object>() {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_equipamento", nmEquipamento }
                };

                const string refCursor = "o_cRefCursor";

                // Load maps the cursor to one Equipamento. What it yields when the cursor has no
                // rows is up to the ORM, not this method.
                return this.ORM.Load<Equipamento>("JALBEREX7522.PrcRetornaEquipFilialPorIP", parameters, refCursor);
            });
        }

        public async Task<List<Equipamento>> Listar(
            int cdEmpresa,
            int cdFilial,
            int cdTipoEquipamento)
        {
            return await Task.Run(() =>
            {
                // The keys here include "cd_" (p_cd_empresa, p_cd_filial), while
                // ListarPorPlataforma uses p_empresa and p_filial. Keep each spelling with its own
                // procedure call.
                Dictionary<string, object> parameters = new Dictionary<string, object>() {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_tipoEquipamento", cdTipoEquipamento }
                };

                const string refCursor = "o_cRefCursor";
                return this.ORM.LoadList<Equipamento>(
                    "JALBEREX7522.PrcListarEquipamento", parameters, refCursor);
            });
        }

        public async Task<List<Equipamento>> ListarPorPlataforma(
            int cdEmpresa,
            int cdFilial,
            int cdPlataforma)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>() {
                    { "p_empresa", cdEmpresa },
                    { "p_filial", cdFilial },
                    { "p_plataforma", cdPlataforma }
                };

                const string refCursor = "o_cRefCursor";
                return this.ORM.LoadList<Equipamento>(
                    "JALBEREX7522.PrcListarEquipamentoPlataforma", parameters, refCursor);
            });
        }
    }
}
