/*
 * Two options, Carregar 0 and Descarregar 1, described through DataAnnotations Display.
 */
using System.ComponentModel.DataAnnotations;

namespace JALBEREX.Core.Domain.Enum
{
    public enum OpcaoGeracaoOc
    {
        [Display(Description = "Carregar")]
        Carregar,

        [Display(Description = "Descarregar")]
        Descarregar,
        /// <summary>
        /// Holds the same value 0 as Carregar.
        /// </summary>
        Embarque = Carregar
    }
}
