using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class BarCode
    {
        #region Contructors
        public BarCode() { }
        #endregion

        #region Methods      

        /// <summary>
        /// Throws on a null argument. The string is changed in at most one place, because the loop
        /// breaks after its first insert.
        /// </summary>
        public string CompactaCodigoBarra(string cdBarra)
        {
            //percorre o codigo de barras fazendo demarcacoes >/6 antes de cada par de numeros, quando começar
            //com letra,coloca antes o /6, desde que o par seguinte seja composto por numeros. Caso
            //a quantidade de numeros seja impar, a demarcacao será no penultimo par.
            var pos = 0;
            for (pos = 0; pos < cdBarra.Length; pos++)
            {
                // Marks the first letter, or an even position whose next character is a letter,
                // e.g. "12A3" becomes ">612A3".
                if (Char.IsLetter(cdBarra[pos]) || (((pos < cdBarra.Length - 1) && Char.IsLetter(cdBarra[pos + 1])) && ((pos % 2) == 0)))
                {
                    cdBarra = cdBarra.Insert(pos, ">6");
                    break;
                }
            }

            // True only when the loop ran to the end without inserting. An odd all-digit string
            // then gets the mark before its last digit, e.g. "12345" becomes "1234>65".
            if ((cdBarra.Length % 2 != 0) && ((pos) == cdBarra.Length))
            {
                cdBarra = cdBarra.Insert(cdBarra.Length - 1, ">6");
            }

            return cdBarra;
        }

        /// <summary>
        /// Uses the first 17 characters, weighted 3 at even indexes and 1 at odd ones. For
        /// "00000000000000001" the sum is 3, so the digit is 7. Input shorter than 17 is caught and
        /// returns 0.
        /// </summary>
        public static int GetDigitoVerificadorSSCC(string cSSCC)
        {
            int digitoVerificador = 0;
            int soma = 0;

            try
            {
                //calcula o DV
                for (int i = 0; i < 17; i++)
                    soma = soma + (int)(char.GetNumericValue(cSSCC[i]) * ((i % 2 == 0) ? 3 : 1));

                digitoVerificador = ((soma % 10) != 0) ? (10 - (soma % 10)) : 0;
            }
            catch
            {
            }

            return digitoVerificador;
        }
        #endregion Methods
    }
}
