/*
 * Collects device output in memory and writes it out as one text file at the path held in
 * Configuracao. Conectar creates a MemoryStream and sets it as the base output stream, so the
 * inherited EnviaDados appends bytes to it; EnviarArquivo then rewinds it, reads it as text and
 * saves it through ITextFileService. Calls must follow that order, and Desconectar releases the
 * buffer.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Service
{
    /// <summary>
    /// Classe para controle de dispositivo por arquivo.
    /// </summary>
    public class DispositivoCifsBL : DispositivoBL
    {
        /// <summary>
        /// Stream de memória para gravar dados de entrada e saída.
        /// </summary>
        public MemoryStream MemoryStream { get; set; }

        /// <summary>
        /// Faz referencia a propriedade base da classe.
        /// </summary>
        public new System.IO.Stream StreamOut
        {
            // Exposes the base stream read-only; only Conectar sets it, through base.StreamOut.
            get => base.StreamOut;
        }

        public DispositivoCifsBL(string configuracao)
        {
            Configuracao = configuracao;
        }

        /// <summary>
        /// Valida obrigatoriedades de parametros para executar
        /// </summary>
        private void ValidaParametros()
        {
            // Both Conectar and EnviarArquivo stop here when no target path was given.
            if (string.IsNullOrEmpty(Configuracao))
                throw new Exception("Configuração de dispositivo não informada.");
        }

        public override void Conectar()
        {
            ValidaParametros();

            try
            {
                MemoryStream = new MemoryStream();
                // Both properties point to the same MemoryStream, which is how bytes sent by
                // EnviaDados reach EnviarArquivo.
                base.StreamOut = MemoryStream;
            }
            catch (Exception e)
            {
                throw new Exception("Erro ao conectar no dispositivo." + Environment.NewLine + e.Message, e);
            }
        }

        public override void Desconectar()
        {
            base.Desconectar();
            MemoryStream?.Close();
            MemoryStream?.Dispose();
        }

        public async Task EnviarArquivo()
        {
            ValidaParametros();
            StreamReader memoryReader = null;

            try
            {
                var textFileService = DependencyContainer.Get<ITextFileService>();
                memoryReader = new StreamReader(MemoryStream, JALBEREXContext.Configuration.EncodingDefault);
                // Writes leave the position at the end; without rewinding, ReadToEnd would return
                // an empty string.
                memoryReader.BaseStream.Position = 0;
                var arquivoDados = memoryReader.ReadToEnd();
                await textFileService.Save(Configuracao, arquivoDados);
            }
            finally
            {
                // Closing the reader also closes MemoryStream, so after EnviarArquivo further
                // EnviaDados calls throw until Conectar runs again.
                memoryReader?.Close();
                memoryReader?.Dispose();
            }
        }
    }
}
