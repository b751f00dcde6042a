/*
 * Reads item data from the database. Three methods call stored procedures in the JALBEREX7522
 * package and map cursor rows to Item, ItemPeso and ItemFaixa; a fourth evaluates a JALBEREX7521
 * function to compute an expiry date. Each call runs inside Task.Run and shares only the ORM
 * inherited from BaseRepository.
 */
using System;
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Data
{
    public class ItemRepository : BaseRepository, IItemRepository
    {
        #region SQL
        /// <summary>
        /// Oracle scalar query through dual; its five bind names are the keys GerarDataValidade
        /// supplies.
        /// </summary>
        private const string SQLFunGerarDataValidade = @"select JALBEREX7521.FunGeraDataValidade(:p_cd_empresa, :p_cd_filial, :p_cd_item, :p_dt_inicio_validade, :p_dt_producao) from dual";

        private const string SQLSelectItem = "JALBEREX7522.PrcRetornaItem";
        private const string SQLSelectPesoPadrao = "JALBEREX7522.PrcRetornaPesosPadraoItem";
        private const string SQLSelectItemFilialFaixa = "JALBEREX7522.PrcRetornaItemFilialFaixa";
        #endregion

        public ItemRepository(IORM orm, JALBEREXEnvironment env)
            : base(orm, env) { }

        /// <summary>
        /// Loads one item. This procedure uses the short keys p_empresa, p_filial and p_codigo, and
        /// the item code is a long here while the other methods take an int; the platform may be
        /// null.
        /// </summary>
        public Task<Item> Obter(int cdEmpresa, int cdFilial, long cdItem, int? cdPlataforma)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>();
                paramSql.Add("p_empresa", cdEmpresa);
                paramSql.Add("p_filial", cdFilial);
                paramSql.Add("p_codigo", cdItem);
                paramSql.Add("p_cd_plataforma", cdPlataforma);

                var refCursor = "o_cRefCursor";
                return ORM.Load<Item>(SQLSelectItem, paramSql, refCursor);
            });
        }

        public Task<ItemPeso> ObterPesoPadrao(int cdEmpresa, int cdFilial, int cdItem, int? cdPlataforma, decimal qtPesoProducao)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>();
                paramSql.Add("p_cd_empresa", cdEmpresa);
                paramSql.Add("p_cd_filial", cdFilial);
                paramSql.Add("p_cd_item", cdItem);
                paramSql.Add("p_cd_plataforma", cdPlataforma);
                paramSql.Add("p_peso", qtPesoProducao);

                // This procedure's cursor parameter has a different name from the others, so the
                // value must remain o_cRefCursorHeader.
                var refCursor = "o_cRefCursorHeader";
                return ORM.Load<ItemPeso>(SQLSelectPesoPadrao, paramSql, refCursor);
            });
        }

        /// <summary>
        /// Lists the item's ranges for a branch, again using the short key names p_empresa,
        /// p_filial and p_item.
        /// </summary>
        public Task<List<ItemFaixa>> ListarFaixaItem(int cdEmpresa, int cdFilial, int cdItem)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>();
                paramSql.Add("p_empresa", cdEmpresa);
                paramSql.Add("p_filial", cdFilial);
                paramSql.Add("p_item", cdItem);

                var refCursor = "o_cRefCursor";

                return ORM.LoadList<ItemFaixa>(SQLSelectItemFilialFaixa, paramSql, refCursor);
            });
        }

        /// <summary>
        /// The dtAbate argument is sent as p_dt_inicio_validade, and the function's single scalar
        /// result is returned as a DateTime.
        /// </summary>
        public Task<DateTime> GerarDataValidade(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao)
        {
            return Task.Run(() =>
            {
                var paramSql = new Dictionary<string, object>();
                paramSql.Add("p_cd_empresa", cdEmpresa);
                paramSql.Add("p_cd_filial", cdFilial);
                paramSql.Add("p_cd_item", cdItem);
                paramSql.Add("p_dt_inicio_validade", dtAbate);
                paramSql.Add("p_dt_producao", dtProducao);

                return ORM.ExecuteScalar<DateTime>(SQLFunGerarDataValidade, paramSql);
            });
        }
    }
}
