using System.Collections.Generic;

namespace JALBEREX.Common
{
    public interface IUsuario
    {
        /// <summary>
        /// Código de usuario de rede
        /// </summary>
        string CdUsuario { get; set; }
        /// <summary>
        /// Codigo de usuario da industria
        /// </summary>
        int CdUsuarioIndustria { get; set; }

        /// <summary>
        /// Nome do usuario
        /// </summary>
        string NmUsuario { get; set; }

        /// <summary>
        /// Senha do usuario da industria
        /// </summary>
        string DsSenhaIndustria { get; set; }

        /// <summary>
        /// Raw value behind TemAcessoLivre.
        /// </summary>
        string AcessoLivre { get; set; }

        bool TemAcessoLivre { get; }

        /// <summary>
        /// NomeUsuario no perfil
        /// </summary>
        string NomeUsuario { get; }

        /// <summary>
        /// Data inicial do acesso do usuario
        /// </summary>
        System.DateTime DtAtivacao { get; set; }

        /// <summary>
        /// Data final do acesso do usuario
        /// </summary>
        System.DateTime? DtDesativacao { get; set; }

        /// <summary>
        /// Identifica se o usuario esta ativo
        /// </summary>
        bool IsAtivo { get; }

        /// <summary>
        /// Valida a senha informada
        /// </summary>
        /// <returns></returns>
        bool ValidaSenha(string senha);

        /// <summary>
        /// Filiais em que o usuario tem acesso
        /// </summary>
        IEnumerable<IFilial> Filiais { get; set; }

        /// <summary>
        /// Role, registration number, e-mail and admin profile flag.
        /// </summary>
        string Role { get; set; }

        string CdMatricula { get; set; }

        string DsEnderecoEmail { get; set; }

        int IdPerfilAdm { get; set; }
    }
}
