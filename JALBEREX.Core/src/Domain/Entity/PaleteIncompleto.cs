/*
 * A flat row describing a pallet whose box count falls short. It gives location, item, expected
 * and actual box quantities, and their difference. Its snake_case property names have no
 * Description mapping, and its status is typed directly as StatusEnum.
 */
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Entity
{
    public class PaleteIncompleto
    {
        #region Encapsulamento

        public string cd_barra_palete { get; set; }

        public int cd_local_estoque { get; set; }

        public string ds_local_estoque { get; set; }

        public StatusEnum situacao_palete { get; set; }

        public int cd_item { get; set; }

        public string  ds_item { get; set; }

        /// <summary>
        /// Both box quantities are decimals, while diferenca is an int.
        /// </summary>
        public decimal qt_cx_cadastro { get; set; }

        public decimal qt_cx_palete { get; set; }

        public int diferenca { get; set; }

        #endregion
    }
}
