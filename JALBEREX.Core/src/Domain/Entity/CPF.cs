/*
 * Splits an 11-digit CPF string into a nine-digit base and a two-digit check number, and rebuilds
 * the zero-padded string on read.
 */
namespace JALBEREX.Core.Domain.Entity
{
    public class Cpf
    {
        #region Constructors
        public Cpf() { }

        public Cpf(string cpf)
        {
            NrCpf = cpf;
        }
        #endregion

        public string NrCpf
        { 
            get => NrBase.ToString("000000000") + NrDigito.ToString("00"); 
            set
            {
                // Shorter input is left-padded, so "12345" gives base 123 and digit 45, while null
                // gives zeros.
                string cpf = (value ?? string.Empty).PadLeft(11, '0').ToString();

                NrBase = long.Parse(cpf.Substring(0, 9));
                NrDigito = int.Parse(cpf.Substring(9, 2));
            }
        }

        public long NrBase { get; set; }
        public int NrDigito { get; set; }

        public string NrCpfSemDigito => NrCpf?.Substring(0, 9);
    }
}
