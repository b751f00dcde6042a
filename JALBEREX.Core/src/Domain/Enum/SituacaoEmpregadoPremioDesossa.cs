/*
 * Employee states coded 1 to 5, described through System.ComponentModel; 0 matches none.
 */
using System.ComponentModel;

namespace JALBEREX.Core.Domain.Enum
{
    public enum SituacaoEmpregadoPremioDesossa
    {
        [Description("Apto")]
        Apto = 1,

        [Description("Ferias")]
        Ferias = 2,

        [Description("Emprestado")]
        Emprestado = 3,

        [Description("Emprestado Outra")]
        EmprestadoOutra = 4,

        /// <summary>
        /// The description reads Outros, not the member name.
        /// </summary>
        [Description("Outros")]
        Inapto = 5
    }
}
