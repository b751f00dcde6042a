/*
 * Tests PerfilService with the global dependency service replaced by a FakeDependencyService. It
 * holds a recording IUsuarioService fake, a real Crypto and an ISettingsService fake that answers
 * only defaults. Each test sets the fake's answers, runs sign-in or profile loading, and checks
 * the arguments the service passed on. It also checks the resulting Login, module tree and logged
 * branch, and the exceptions for a failed sign-in, an unknown branch or a user without branches.
 * Dispose restores the original service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using Xunit;

namespace JALBEREX.Tests.Services
{
    public class PerfilServiceTests : IDisposable
    {
        /// <summary>
        /// Read in a field initializer, before the constructor swaps it, so Dispose puts back the
        /// service from before the test.
        /// </summary>
        readonly IDependencyService original = DependencyContainer.DependencyService;
        readonly FakeDependencyService dependencies = new FakeDependencyService();
        readonly Fake<IUsuarioService> usuarios = Fake<IUsuarioService>.Create();

        public PerfilServiceTests()
        {
            DependencyContainer.DependencyService = dependencies;
            dependencies.Instances[typeof(IUsuarioService)] = usuarios.Object;
            dependencies.Instances[typeof(ICrypto)] = new Crypto();
            dependencies.Instances[typeof(ISettingsService)] = Fake<ISettingsService>.Create().Object;
        }

        public void Dispose() => DependencyContainer.DependencyService = original;

        /// <summary>
        /// Success returns no message, a Question returns the message for the caller to ask, and a
        /// Faulty result throws JALBEREXException with that message.
        /// </summary>
        [Theory]
        [InlineData(true, ResultTypeEnum.Success, null)]
        [InlineData(false, ResultTypeEnum.Question, "Senha expira em 2 dias. Continuar?")]
        [InlineData(false, ResultTypeEnum.Faulty, "Senha inválida")]
        public async Task ValidarUsuario_signs_in_with_the_encrypted_password_and_answers_by_result_type(bool success, ResultTypeEnum type, string message)
        {
            usuarios.Setup("ValidarUsuario", a => new Result<Usuario> { Success = success, Type = type, Message = message, Data = new Usuario { CdUsuario = "U1" } });
            var perfil = new PerfilService();

            if (type == ResultTypeEnum.Faulty)
                Assert.Equal(message, (await Assert.ThrowsAsync<JALBEREXException>(() => perfil.ValidarUsuario("U1", "segredo"))).Message);
            else
                Assert.Equal(message, await perfil.ValidarUsuario("U1", "segredo"));

            // Checked after the throw as well, so Login is kept whatever the result type.
            Assert.Equal("U1", perfil.Login.Username);
            // The stored password decrypts to the typed one and differs from it, so it is kept
            // only in encrypted form.
            Assert.Equal("segredo", new Crypto().Decrypt(perfil.Login.Password));
            Assert.NotEqual("segredo", perfil.Login.Password);
        }

        [Fact]
        public async Task CarregaUsuario_loads_active_branches_and_the_android_programs_into_the_module_tree()
        {
            // Module 10 has parent 0, module 11 has parent 10, and the program sits on module 11.
            usuarios.Setup("ObterUsuario", a => new Usuario { CdUsuario = "U1" })
                .Setup("ListarFilial", a => new List<IFilial> { new Filial { CdEmpresa = 1, Codigo = 2 } })
                .Setup("ObterModulos", a => new List<IModuloProcessoGerencial> {
                    new ModuloProcessoGerencial { Codigo = 10, CdModuloPai = 0 }, new ModuloProcessoGerencial { Codigo = 11, CdModuloPai = 10 } })
                .Setup("ObterProgramaUsuario", a => new List<IPrograma> { new Programa { Codigo = "JALBEREX7401", CdModulo = 11 } });
            var perfil = new PerfilService();

            await perfil.CarregaUsuario(1, 2, "U1");
            await perfil.CarregarFilialLogada(1, 2);

            Assert.Equal(1, usuarios.Args("ListarFilial")[2]);         // only active branches
            Assert.Equal(3, usuarios.Args("ObterProgramaUsuario")[4]); // TipoVersaoEnum.Android
            // So the tree has one root (10) with one submodule (11) holding the one program.
            var raiz = Assert.Single(perfil.Modulos);
            Assert.Equal("JALBEREX7401", Assert.Single(Assert.Single(raiz.ListaSubModulos).ListaProgramas).Codigo);
            Assert.Equal(2, perfil.FilialLogada.Codigo);
            // Only company 1, branch 2 was in ListarFilial's answer, so branch 3 is refused.
            await Assert.ThrowsAsync<JALBEREXException>(() => perfil.CarregarFilialLogada(1, 3));
        }

        [Fact]
        public async Task CarregaUsuario_refuses_a_user_without_branches()
        {
            // An empty branch list makes CarregaUsuario throw instead of loading the profile.
            usuarios.Setup("ObterUsuario", a => new Usuario { CdUsuario = "U1" }).Setup("ListarFilial", a => new List<IFilial>());

            var ex = await Assert.ThrowsAsync<JALBEREXException>(() => new PerfilService().CarregaUsuario(1, 2, "U1"));
            Assert.Equal("Usuário sem filial configurada.", ex.Message);
        }
    }
}
