using System;
using System.Net.Sockets;

namespace JALBEREX.Core.Domain.Service
{
    /// <summary>
    /// Classe para controle de dispositivo de IP.
    /// </summary>
    public class DispositivoIpBL : DispositivoBL
    {
        /// <summary>
        /// Client da conexão TCP.
        /// </summary>
        public TcpClient ClientTCP { get; set; }

        /// <summary>
        /// Faz referencia a propriedade base da classe.
        /// </summary>
        public new System.IO.Stream StreamOut
        {
            // Read-only view of the base stream; only Conectar sets it.
            get => base.StreamOut;
        }

        public DispositivoIpBL(string ip, int porta)
        {
            IP = ip;
            Porta = porta;
        }

        public override void Conectar()
        {
            try
            {
                ClientTCP = new TcpClient();
                // Blocking connect. Any failure, including a bad IP or port, is wrapped with the
                // address in the message.
                ClientTCP.Connect(IP, Porta);
                // The network stream belongs to ClientTCP and is closed by the base Desconectar
                // before the client is.
                base.StreamOut = ClientTCP.GetStream();
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Erro ao conectar no dispositivo! IP:{0} Porta:{1}", IP, Porta), e);
            }
        }

        public override void Desconectar()
        {
            // Closes the stream first, then the socket.
            base.Desconectar();
            ClientTCP?.Close();
            ClientTCP?.Dispose();
        }
    }
}
