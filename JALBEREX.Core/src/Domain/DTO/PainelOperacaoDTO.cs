using JALBEREX.Common;

namespace JALBEREX.Core.Domain.DTO
{
    /// <summary>
    /// Description values repeat the property names, so the column name and property must stay in
    /// step.
    /// </summary>
    public class PainelOperacaoDTO
    {
        /// <summary>
        /// Sequência da Entrada
        /// </summary>
        [Description("SqEntrada")]       
        public long? SqEntrada { get; set; }

        /// <summary>
        /// Descrição da Posição de Destino
        /// </summary> 
        [Description("DsPosicaoDestino")]        
        public string DsPosicaoDestino { get; set; }
    }
}
