/*
 * Checks the shared helpers: crypto round trips, barcode classification from prefixes read through
 * the static cache, check-digit validation, property copying and string extensions, view-model
 * error display, commands and change notifications, and file-type detection from leading bytes.
 * Tests that replace static state (JALBEREXContext.CacheManager, BaseViewModel.DialogService)
 * restore it in finally blocks, so a failing assertion cannot leak it into other tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using JALBEREX.Common;
using Microsoft.Extensions.Caching.Memory;
using Xunit;

namespace JALBEREX.Tests.Common
{
    public class CommonRulesTests
    {
        [Fact]
        public void Crypto_decrypt_inverts_encrypt()
        {
            // Includes accented characters, so the round trip is checked beyond ASCII.
            const string text = "SENHA-ÇÃO";
            var crypto = new Crypto();
            var encrypted = crypto.Encrypt(text);
            Assert.Equal(text, crypto.Decrypt(encrypted));
            Assert.NotEqual(text, encrypted);
        }

        [Theory]
        [InlineData("990000000001", true, false, false)]   // palete prefix from the cache
        [InlineData("880000000000000002", false, true, false)] // caixa prefix
        [InlineData("99ABC1234000", true, false, false)]   // a plate-like run inside a prefix code
        [InlineData("CSQU3054383", false, false, true)]     // container with a valid check digit
        [InlineData("CSQU3054384", false, false, false)]
        public void BarCodeParser_classifies_by_the_cached_prefixes(string code, bool palete, bool caixa, bool container)
        {
            var cache = new CacheManager(new MemoryCache(new MemoryCacheOptions()));
            // The parser finds the prefix list under the type's name as the cache key; per the
            // cases, 99 with length 12 is a pallet and 88 with length 18 is a box.
            cache.Set(nameof(PrefixoCodigoBarra), new List<PrefixoCodigoBarra> {
                new PrefixoCodigoBarra { IdPrefixoCb = "99", QtTamanhoCb = 12, IdTipoCb = 1 },
                new PrefixoCodigoBarra { IdPrefixoCb = "88", QtTamanhoCb = 18, IdTipoCb = 2 } });
            var anterior = JALBEREXContext.CacheManager;
            JALBEREXContext.CacheManager = cache;
            try
            {
                // Surrounding spaces and lower case are added on purpose; Text must come back
                // trimmed and upper-cased, matching the original code.
                var parser = new BarCodeParser(" " + code.ToLower() + " ");
                Assert.Equal(code, parser.Text);
                Assert.Equal((palete, caixa, container), (parser.IsPalete, parser.IsCaixa, parser.IsContainer));
                // A missing cache key yields null rather than an exception.
                Assert.Null(cache.Get<string>("absent"));
            }
            finally
            {
                JALBEREXContext.CacheManager = anterior;
            }
        }

        [Theory]
        [InlineData("4006381333931", true, false)]
        [InlineData("4006381333932", false, false)]
        [InlineData("17891000100100", false, true)]
        public void BarCodeParser_checks_EAN_and_DUN_digits(string code, bool ean, bool dun)
        {
            var parser = new BarCodeParser(code);
            Assert.Equal((ean, dun), (parser.IsEan, parser.IsDUN));
        }

        class Origem { public int Codigo { get; set; } public List<string> Lotes { get; set; } }
        /// <summary>
        /// The derived type adds a property with no counterpart, so copying must skip it.
        /// </summary>
        class OrigemDb : Origem { public string Tabela { get; set; } }

        [Fact]
        public void Extensions_copy_describe_and_format()
        {
            var origem = new Origem { Codigo = 7, Lotes = new List<string> { "L1", "L2" } };
            var copia = origem.CloneData<OrigemDb>();
            Assert.Equal(7, copia.Codigo);
            // The list is a new instance with equal contents, so changing the copy's list does not
            // touch the source.
            Assert.NotSame(origem.Lotes, copia.Lotes);
            Assert.Equal(origem.Lotes, copia.Lotes);
            Assert.Equal(7, copia.CloneData<Origem>().Codigo);

            Assert.Equal("Inclusão", LogOperationEnum.Insert.GetDescription());
            Assert.Equal("Joao Da Silva", "JOAO DA SILVA".Capitalize());
            Assert.Equal("L1,L2", origem.Lotes.GetString());
            // An AggregateException is reduced to its inner exception's message.
            Assert.Equal("Saldo", new AggregateException(new JALBEREXException("Saldo")).NormalizedMessage());
        }

        /// <summary>
        /// Records what the view model displays; the confirm overload always answers true.
        /// </summary>
        class Dialog : IDialogService
        {
            public List<(string, DialogOptions)> Mensagens = new List<(string, DialogOptions)>();
            public List<string> Alertas = new List<string>();
            public Task DisplayAlert(string title, string message, string cancel) { Alertas.Add(title + ":" + message); return Task.CompletedTask; }
            public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) => Task.FromResult(true);
            public Task DisplayMessage(string message) { Mensagens.Add((message, null)); return Task.CompletedTask; }
            public Task DisplayMessage(string message, DialogOptions options) { Mensagens.Add((message, options)); return Task.CompletedTask; }
            public Task<string> DisplayInputBox(string message, string initialMessage = "") => Task.FromResult(initialMessage);
            public Task<string> DisplayNumericInputBox(string message) => Task.FromResult("");
        }

        class Tela : BaseViewModel
        {
            /// <summary>
            /// The setter stores nothing; it only raises the notification the test listens for.
            /// </summary>
            public int Valor { get => 0; set => RaisePropertyChanged(() => Valor); }
        }

        [Fact]
        public void BaseViewModel_errors_commands_and_notifications()
        {
            var dialog = new Dialog();
            BaseViewModel.DialogService = dialog;
            try
            {
                BaseViewModel.DisplayError(new JALBEREXException("Palete bloqueado"));
                BaseViewModel.DisplayError(new JALBEREXException("Sem saldo") { ShowAlert = true });
                // A plain error is shown as a message on a red background, while ShowAlert sends
                // it to an alert titled "ERRO".
                Assert.Equal(("Palete bloqueado", Color.Red), (dialog.Mensagens[0].Item1, dialog.Mensagens[0].Item2.BackgroundColor));
                Assert.Equal("ERRO:Sem saldo", Assert.Single(dialog.Alertas));

                var tela = new Tela();
                object recebido = null;
                var command = tela.GetCommand<object>(p => { recebido = p; return Task.CompletedTask; });
                var avisos = 0;
                command.CanExecuteChanged += (s, e) => avisos++;
                tela.IsProcessing = true;
                // While IsProcessing is true the command refuses to run.
                Assert.False(command.CanExecute("x"));
                tela.IsProcessing = false;
                command.Execute("x");
                // The expected count of 2 covers the two IsProcessing changes and the Execute call
                // together.
                Assert.Equal((true, "x", 2), (command.CanExecute("x"), recebido, avisos));

                string propriedade = null;
                tela.PropertyChanged += (s, e) => propriedade = e.PropertyName;
                tela.Valor = 1;
                Assert.Equal("Valor", propriedade);
            }
            finally
            {
                BaseViewModel.DialogService = null;
            }
        }

        [Theory]
        [InlineData(new byte[] { 0x25, 0x50, 0x44, 0x46 }, "PDF")]
        [InlineData(new byte[] { 0xFF, 0xD8, 0xFF, 0xE1, 0 }, "JPEG")]
        [InlineData(new byte[] { 0x42, 0x4D, 0, 0 }, "BMP")]
        [InlineData(new byte[] { 0x42, 0x4D, 0 }, "Desconhecido")]
        public void BaseViewModel_GetFileType_reads_the_signature(byte[] bytes, string tipo)
        {
            Assert.Equal(tipo, BaseViewModel.GetFileType(bytes));
        }
    }
}
