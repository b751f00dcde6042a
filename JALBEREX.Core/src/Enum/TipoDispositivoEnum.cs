using JALBEREX.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace JALBEREX.Core.Enum
{
    /// <summary>
    /// Enum que contem os tipos de dispositivo
    /// *******************************************
    /// -> NAO MODIFICAR ORDEM DOS ITENS NO ENUM!!!
    /// *******************************************
    /// </summary>
    public enum TipoDispositivoEnum
        : short
    {
        /// <summary>
        /// Short-based values are implicit from 0. Reordering or inserting a member changes every
        /// later code, as the warning above says.
        /// </summary>
        NaoInformado,
        BalancaIP_Continua,
        ImpressoraIP_ZPL,
        LeitorRFIDIP,
        BalancaIP_PesagemAutomática,
        Impressora_Compartilhada,
        Outros,
        Impressora_Local
    }
}
