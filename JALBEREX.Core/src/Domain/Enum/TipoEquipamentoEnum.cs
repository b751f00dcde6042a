/*
 * Equipment type codes with explicit values.
 */
using System;

namespace JALBEREX.Core.Domain.Enum
{
    public enum TipoEquipamentoEnum
    {
        Todos = 0,

        Balanca = 1,

        Leitor = 2,

        Impressora = 3,

        Computador = 4,

        Coletor = 5,

        TerminalIndustrialLenke = 6,            

        CLP = 8,

        Leitor2 = 9,

        LeitorRFID = 10,
        Paletizacao = 7,
        PALETIZACAO = Paletizacao,
        NAO_INFORMAR = Todos
    }
}
