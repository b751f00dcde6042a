#region

using System;
using System.IO;
using JALBEREX.Common;

#endregion

namespace JALBEREX.Core.Domain.Service
{
    /// <summary>
    ///     Classe base para a controle de dispositivos de impressão, possui o suporte básico para outras
    ///     classes herdarem controle de uma Conexão.
    /// </summary>
    public abstract class DispositivoBL
    {
        #region Propriedades

        /// <summary>
        ///     Endereço de IP do dispositivo para ser conectado.
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        ///     Porta de conexão do dispositivo.
        /// </summary>
        public int Porta { get; set; }

        /// <summary>
        ///     Configuração da impressora: caminho, caminho/arquivo para recuperar uma configuração extra.
        /// </summary>
        public string Configuracao { get; set; }

        /// <summary>
        ///     Chave direta de comunicação com o dispositivo conectado.
        /// </summary>
        protected Stream StreamOut { get; set; }

        #endregion

        #region Operacoes

        /// <summary>
        ///     Método principal de abertura de conexão e processa o inicio da conexão.
        /// </summary>
        public abstract void Conectar();

        /// <summary>
        ///     Envia os dados para o dispositivo atraves da saida da conexão.
        /// </summary>
        /// <param name="dados">Byte array do dado a ser enviado.</param>
        public virtual bool EnviaDados(byte[] dados)
        {
            // A missing or unwritable stream means Conectar was not called or did not succeed; the
            // caller gets an exception, never a false result.
            if (StreamOut == null || !StreamOut.CanWrite)
                throw new Exception(
                    "O Dispositivo não está conectado ou não é possível escrever no mesmo agora! Verifique se sua conexão foi aberta!");

            // The whole array is written, so a null dados throws here.
            StreamOut.Write(dados, 0, dados.Length);
            // Flush pushes the data to the device right away instead of leaving it in stream
            // buffers.
            StreamOut.Flush();
            return true;
        }

        /// <summary>
        ///     Desconecta do dispositivo e realiza a finalização da mesma.
        /// </summary>
        public virtual void Desconectar()
        {
            // Safe to call before Conectar because of the null checks. The stream reference is
            // kept afterwards, so a later EnviaDados fails on CanWrite.
            StreamOut?.Close();
            StreamOut?.Dispose();
        }

        #endregion
    }
}
