namespace JALBEREX.Services
{
    /// <summary>
    /// Tipo de permissão passado ao carregar o usuário. Os valores são os que o contrato de usuário
    /// recebe: Acesso como isSomenteAtivos = 1 (somente filiais ativas) e Swich como idTipoVersao =
    /// 3 (TipoVersaoEnum.Android, o mesmo tipo que a atualização do aplicativo consulta).
    /// </summary>
    public enum TipoPermissaoEnum
    {
        Acesso = 1,
        Swich = 3
    }
}
