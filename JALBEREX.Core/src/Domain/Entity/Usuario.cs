/*
 * Represents one user with login data, a list of branches and a role. Computed properties derive a
 * capitalised display name, the active state and a free-access flag. ValidaSenha checks a password
 * against DsSenhaIndustria using the ICrypto resolved from DependencyContainer.
 */
using JALBEREX.Common;
using System;
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.Entity
{
    public class Usuario : IUsuario
    {
        #region Propriedades

        [Description("cd_usuario")]
        public string CdUsuario { get; set; }
        [Description("cd_usuario_industria")]
        public int CdUsuarioIndustria { get; set; }
        [Description("nm_usuario")]
        public string NmUsuario { get; set; }
        public string NomeUsuario { get => NmUsuario?.Capitalize(); }
        [Description("ds_senha_industria")]
        public string DsSenhaIndustria { get; set; }
        [Description("dt_ativacao_industria")]
        public DateTime DtAtivacao { get; set; }
        [Description("dt_desativacao")]
        public DateTime? DtDesativacao { get; set; }
        /// <summary>
        /// Any DtDesativacao value, even a future date, makes the user inactive, and DtAtivacao is
        /// not consulted.
        /// </summary>
        public bool IsAtivo { get => DtDesativacao == null; }
        public string AcessoLivre { get; set; }
        /// <summary>
        /// Only the exact string "1" grants free access; null, "0" or " 1" do not.
        /// </summary>
        public bool TemAcessoLivre { get => AcessoLivre == "1"; }

        public IEnumerable<IFilial> Filiais { get; set; }
        #endregion

        #region Métodos

        public bool ValidaSenha(string senha)
        {
            var cs = DependencyContainer.Get<ICrypto>();

            // The upper-cased password is tried first and the unchanged one second, so a stored
            // value built from either form matches. A null senha throws at ToUpper. The comparison
            // also requires Encrypt to return the same value for the same input.
            var teste = cs.Encrypt(senha.ToUpper());

            if (!teste.Equals(DsSenhaIndustria))
            {
                teste = cs.Encrypt(senha);
            }

            return teste.Equals(DsSenhaIndustria);
        }

        public string Role { get; set; }
        #endregion

        [Description("NR_MATRICULA_RH")]
        public string CdMatricula { get; set; }

        [Description("DS_ENDERECO_EMAIL")]
        public string DsEnderecoEmail { get; set; }

        [Description("id_perfil_adm")]
        public int IdPerfilAdm { get; set; }
    }
}
