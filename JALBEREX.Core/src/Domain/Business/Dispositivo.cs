using JALBEREX.Core.Enum;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Printing device resolved from a connection string: an IP printer (IP and Porta) or a shared
    /// or local printer (Configuracao). Nome keys the record of images already sent to it.
    /// </summary>
    public class Dispositivo
    {
        public string Nome { get; set; }

        public TipoDispositivoEnum Tipo { get; set; }

        public string IP { get; set; }

        public int Porta { get; set; }

        public string Configuracao { get; set; }
    }
}
