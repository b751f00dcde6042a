/*
 * Plain record linking CdUsuario to a storage location and CdEstocagemRua within a company and
 * branch. It carries IdSituacao and IdControlePosicao values and the user and time of the last
 * update; that time may be null.
 */
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class UsuarioRestricaoArmazenagem
    {
        public Int32 CdEmpresa { get; set; }
        public Int32 CdFilial { get; set; }
        public Int32 CdLocalEstocagem { get; set; }
        public Int32 CdEstocagemRua { get; set; }
        public String CdUsuario { get; set; }
        public Int32 IdSituacao { get; set; }
        public Int32 IdControlePosicao { get; set; }
        public String CdUsuarioAtualizacao { get; set; }
        public DateTime? DtAtualizacao { get; set; }
    }
}
