/*
 * Splits a 14-digit CNPJ string into base, establishment and check-digit numbers, and rebuilds the
 * zero-padded string from those three properties on each read.
 */
namespace JALBEREX.Core.Domain.Entity
{
    public class Cnpj
    {
        #region Constructors
        public Cnpj() { }

        public Cnpj(string cnpj)
        {
            NrCnpj = cnpj;
        }
        #endregion

        public string NrCnpj
        {
            get => CdBase.ToString("00000000") + CdEstab.ToString("0000") + NrDigito.ToString("00"); 
            set
            {
                // Null becomes all zeros and shorter input is left-padded, so "123" yields base 0,
                // establishment 1 and digit 23.
                string cnpj = (value ?? string.Empty).PadLeft(14, '0').ToString();

                CdBase = long.Parse(cnpj.Substring(0, 8));
                CdEstab = int.Parse(cnpj.Substring(8, 4));
                NrDigito = int.Parse(cnpj.Substring(12, 2));
            }
        }

        public long CdBase { get; set; }
        public int CdEstab { get; set; }
        public int NrDigito { get; set; }

        public string NrCnpjSemDigito => NrCnpj?.Substring(0, 12);
    }
}
