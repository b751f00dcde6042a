using System;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Restricted actions. Most names carry a program code prefix. Values are explicit from 0 to
    /// 11, then implicit.
    /// </summary>
    public enum Acoes
    {
        Reimpressao_Caixa = 0,
        JALBEREX7427_Tipo_Carregamento = 1,
        JALBEREX7103_Editar = 2,
        JALBEREX7114_Abrir_Martelo = 3,
        JALBEREX7152_Consulta_Sem_Restricao = 4,
        JALBEREX7164_Gerar_CB_Caixa = 5,
        JALBEREX7434_Consulta_Sem_Restricao = 6,
        JALBEREX7725_Acoes_Restritas = 7,
        JALBEREX7443_Gerar_CB_Caixa = 8,
        JALBEREX7449_FinalizarSemPesagem = 9,
        JALBEREX7155_Consulta_Sem_Restricao = 10,
        Acessar = 11,
        Atualizar,
        Gravar,
        Leitura,
        Relatorio
    }
}
