namespace JALBEREX.Core.Domain.Enum
{
    public enum DestinoFinalItemEnum
    {
        /// <summary>
        /// Todos os itens sem filtro de destino.
        /// </summary>
        Todos = 0,

        /// <summary> Mercado interno </summary>
        MercadoInterno,

        /// <summary> Mercado expterno </summary>
        MercadoExterno,

        /// <summary> Matéria-Prima para consumo interno </summary>
        MPConsumoInterno,

        /// <summary> Matéria-prima para consumo direto </summary>
        MPConsumoDireto,

        /// <summary> Ração </summary>
        Racoes,

        /// <summary> Prduto refeitorio </summary>
        ProdutoRefeitorio
    }
}
