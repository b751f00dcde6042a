namespace JALBEREX.Core.Domain.Enum
{
    public enum StatusOrdemProducaoEnum
    {
        Todos = -1,
        Criada,
        Liberada,
        Encerrada,
        Cancelada,
        Interrompida,
        Bloqueada,
        Aberto = Liberada
    }
}
