/*
 * Classifies and reads a scanned barcode string. Assigning Text, directly or through the
 * constructor, runs CommandFormat, which normalizes the text and tries the built-in checks for
 * vehicle plates, containers, DUN and EAN codes. Only when none match does it look the text up in
 * the prefix list fetched from the cache at construction to set Tipo. It then stores the
 * normalized text in TextValue and its numeric reading in Value. The other Is properties are
 * evaluated on each read from the stored text, TextValue and Tipo, so they reflect the last
 * assignment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using JALBEREX.Common.Enum;

namespace JALBEREX.Common
{
    public class BarCodeParser
    {
        public BarCodeParser()
        {
            this.CarregarPrefixos();
        }
        public BarCodeParser(string text)
        {
            this.CarregarPrefixos();
            Text = text;
        }

        public Decimal Value { get; private set; }
        public String TextValue { get; private set; }
        public String Command { get; private set; }
        private String text;
        /// <summary>
        /// Reparsing runs only when the new value differs from the stored one; since the stored
        /// text is normalized, setting " abc" twice reparses both times.
        /// </summary>
        public String Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    CommandFormat();
                }
            }
        }



        private Dictionary<String, Byte> TabelaContainer;
        private TipoCodigoBarraEnum Tipo { get; set; }
        public List<PrefixoCodigoBarra> Prefixos { get; set; }
        #region Métodos

        private void CommandFormat()
        {
            // Results are reset first, so null or empty text leaves HasValue false and Tipo
            // Invalido.
            this.TextValue = null;
            this.Value = Decimal.Zero;
            this.Tipo = TipoCodigoBarraEnum.Invalido;
            if (this.text == null || this.text.Length == 0)
            {
                return;
            }
            // Assigns the backing field rather than Text, so normalization does not re-enter the
            // setter; every later check sees the trimmed, uppercased text.
            text = ProcessLongBarCode(text);
            // Plates, containers, DUN and EAN codes skip the prefix lookup and keep Tipo Invalido.
            if (!this.IsPlacaVeiculo && !this.IsContainer && !this.IsDUN && !this.IsEan)
            {
                this.ValidarTipo(this.text);
            }
            Decimal _value;
            _value = 0m;
            // Value stays 0 when the text is not a decimal number, such as a plate.
            Decimal.TryParse(this.text, out _value);
            this.TextValue = this.text;
            this.Value = _value;
        }

        /// <summary>
        /// Trims and uppercases; text longer than 47 characters keeps only its last 12, so a
        /// 50-character scan keeps characters 39 to 50.
        /// </summary>
        private String ProcessLongBarCode(String codigoBarras)
        {
            String cBarras = codigoBarras.Trim().ToUpper();
            if (cBarras.Length > 47)
            {
                cBarras = cBarras.Substring(cBarras.Length - 12, 12);
            }
            return cBarras;
        }
        #endregion

        #region Propriedades
        public Boolean IsPalete
        {
            get { return this.Tipo == TipoCodigoBarraEnum.Palete; }
        }

        public Boolean IsCaixa
        {
            get { return this.Tipo == TipoCodigoBarraEnum.Caixa; }
        }

        public Boolean IsPaleteAgrupador
        {
            get { return this.Tipo == TipoCodigoBarraEnum.PaleteAgrupador; }
        }

        public Boolean IsSequencial
        {
            get { return ValidarSequencial(this.TextValue); }
        }
        public Boolean IsProprio
        {
            get { return ValidarProprio(this.TextValue); }
        }
        public Boolean IsTerceiro
        {
            get { return ValidarTerceiro(this.TextValue); }
        }

        /// <summary>
        /// True for a 15-character text with command M and a digit as second character, or for a
        /// 14-character text that parses as a 64-bit integer.
        /// </summary>
        public Boolean IsLote
        {
            get
            {
                String _rg = String.Empty;
                if (this.Text.Length == 15 && this.Command == "M" && IsInteger(this.Text.Substring(1, 1)))
                {
                    _rg = this.Text.Substring(1, 14);
                }
                if (String.IsNullOrEmpty(_rg) && this.Text.Length == 14 && IsLong(this.Text))
                {
                    _rg = this.Text;
                }
                return _rg.Equals("") == false;
            }
        }
        public Boolean IsDoca
        {
            get { return this.Command == "D" && !(this.Text.Length > 4); }
        }
        public Boolean IsEquipamento
        {
            get { return this.Command == "L"; }
        }
        /// <summary>
        /// Hyphens and spaces are removed before matching, so "ABC-1234" is accepted.
        /// </summary>
        public Boolean IsPlacaVeiculo
        {
            get
            {
                String text = this.Text.Replace("-", "").Replace(" ", "");
                // Anchored, so the whole text must match the plate pattern.
                Regex regex = new Regex(@"^(?:[a-zA-Z]{3}[0-9]{1}[a-zA-Z]{1}[0-9]{2}|[a-zA-Z]{3}[0-9]{4})$");
                return regex.IsMatch(text);
            }

        }
        public Boolean IsContainer
        {
            get { return this.ValidarContainer(this.Text); }
        }
        /// <summary>
        /// Separators are removed, then four letters and seven digits are required. Each of the
        /// first ten characters is weighted by 2 to the power of its position, letters taking their
        /// value from TabelaContainer. The sum's remainder by 11, with 10 treated as 0, must equal
        /// the last digit; a sum of 100 gives 100 - 99 = 1.
        /// </summary>
        public Boolean ValidarContainer(String container)
        {
            if (String.IsNullOrEmpty(container))
            {
                return false;
            }

            // The letter table is built lazily on the first container check.
            if (TabelaContainer == null)
            {
                this.InitializeContainerValidators();
            }
            container = Regex.Replace(container, @"[^0-9a-zA-Z]+", "");

            if (!Regex.Match(container, @"^[a-zA-Z]{4}[0-9]{7}$").Success)
            {
                return false;
            }
            Int32 sum = 0;
            for (Int32 i = 0; i < container.Length - 1; i++)
            {
                String c = container.Substring(i, 1);
                if (Char.IsLetter(c[0]))
                {
                    sum += TabelaContainer[c] * (Int32)Math.Pow(2, i);
                }
                else
                {
                    sum += Convert.ToInt32(c) * (Int32)Math.Pow(2, i);
                }
            }
            Int32 divResult = (sum / 11) * 11;
            Int32 diff = sum - divResult;
            if (diff == 10)
            {
                diff = 0;
            }
            return diff == Convert.ToInt32(container.Substring(container.Length - 1, 1));
        }

        private void InitializeContainerValidators()
        {
            this.TabelaContainer = new Dictionary<string, byte>
                {
                    { "A", 10 }, { "B", 12 }, { "C", 13 }, { "D", 14 }, { "E", 15 },
                    { "F", 16 }, { "G", 17 }, { "H", 18 }, { "I", 19 }, { "J", 20 },
                    { "K", 21 }, { "L", 23 }, { "M", 24 }, { "N", 25 }, { "O", 26 },
                    { "P", 27 }, { "Q", 28 }, { "R", 29 }, { "S", 30 }, { "T", 31 },
                    { "U", 32 }, { "V", 34 }, { "W", 35 }, { "X", 36 }, { "Y", 37 },
                    { "Z", 38 },
                };
        }
        /// <summary>
        /// True once non-empty text has been processed, even when Value is 0.
        /// </summary>
        public Boolean HasValue
        {
            get { return this.TextValue != null; }
        }
        public Boolean IsDUN
        {
            get { return ValidaCodigoDUN(this.text); }
        }
        public Boolean IsEan
        {
            get { return this.ValidaCodigoEan(this.text); }
        }

        /// <summary>
        /// Needs exactly 13 characters; the last one's numeric value must equal the computed check
        /// digit.
        /// </summary>
        private Boolean ValidaCodigoEan(String EanCode)
        {
            if (EanCode.Length != 13)
                return false;
            double verifierDigit = GetDigitoVerificadorEAN(EanCode);
            return Char.GetNumericValue(EanCode[EanCode.Length - 1]) == verifierDigit;
        }
        /// <summary>
        /// Sums the first twelve characters, weight 1 at even zero-based positions and 3 at odd
        /// ones, then takes the distance to the next multiple of ten above the sum, with 10
        /// becoming 0: 89 gives 1, 90 gives 0. Any exception yields 0.
        /// </summary>
        private double GetDigitoVerificadorEAN(string eanCode)
        {
            int retorno = 0;
            int resultado = 0;
            try
            {
                for (int i = 1; i < eanCode.Length; i++)
                {
                    resultado += (int)(Char.GetNumericValue(eanCode[i - 1]) * ((i % 2 == 0) ? 3 : 1));
                }
                retorno = (((resultado / 10) + 1) * 10);
                retorno -= resultado;
                retorno = retorno >= 10 ? 0 : retorno;
            }
            catch { }
            return retorno;
        }
        /// <summary>
        /// Eight digits followed by two letters.
        /// </summary>
        public Boolean IsLikeVolume
        {
            get
            {
                var regex = new Regex(@"^\d{8}[a-zA-Z]{2}$");
                return regex.IsMatch(this.text);
            }
        }

        /// <summary>
        /// Static, so usable without a parser; needs exactly 14 characters.
        /// </summary>
        public static Boolean ValidaCodigoDUN(String dunCode)
        {
            if (dunCode.Length != 14)
                return false;
            int verifierDigit = GetDigitoVerificadorDUN(dunCode);
            return Char.GetNumericValue(dunCode[dunCode.Length - 1]) == verifierDigit;
        }
        /// <summary>
        /// Weights the first 13 characters 3 at even zero-based positions and 1 at odd ones; the
        /// digit is 10 minus the sum modulo 10, or 0 for a multiple of ten, so a sum of 57 gives 3.
        /// Any exception yields 0.
        /// </summary>
        public static int GetDigitoVerificadorDUN(string dunCode)
        {
            int retorno = 0;
            int resultado = 0;
            try
            {
                for (int i = 0; i < 13; i++)
                {
                    resultado += (int)(Char.GetNumericValue(dunCode[i]) * ((i % 2 == 0) ? 3 : 1));
                }
                retorno = resultado % 10 != 0 ? 10 - (resultado % 10) : 0;
            }
            catch { }
            return retorno;
        }

        /// <summary>
        /// Parses the processed text only when its length equals the format's, exactly in that
        /// format with the current culture; otherwise null.
        /// </summary>
        public DateTime? TryGetDateValue(String format = "ddMMyyyy")
        {
            DateTime dt;
            if (this.text.Length == format.Length && DateTime.TryParseExact(this.text, format, null, System.Globalization.DateTimeStyles.None, out dt))
            {
                return dt;
            }
            return null;

        }

        public static Boolean IsLong(String source)
        {
            Int64 value;
            return Int64.TryParse(source, out value);
        }

        public static Boolean IsInteger(String source)
        {
            Int32 value;
            return Int32.TryParse(source, out value);
        }

        /// <summary>
        /// All-digit text under 10 characters that matched no prefix.
        /// </summary>
        private Boolean ValidarSequencial(String value)
        {
            return this.Tipo == TipoCodigoBarraEnum.Invalido && !String.IsNullOrEmpty(value) && value.Length < 10 && !Regex.IsMatch(value, @"[^0-9]");
        }

        /// <summary>
        /// Exactly 22 digits, regardless of Tipo.
        /// </summary>
        private Boolean ValidarProprio(String value)
        {
            return !String.IsNullOrEmpty(value) && value.Length == 22 && !Regex.IsMatch(value, @"[^0-9]");
        }

        /// <summary>
        /// Text with no prefix match that is not 22 plain digits and does not start with "99":
        /// "AB123" is true, "99AB" false, any 22-digit text false.
        /// </summary>
        private Boolean ValidarTerceiro(String value)
        {
            return this.Tipo == TipoCodigoBarraEnum.Invalido && !String.IsNullOrEmpty(value) && ((Regex.IsMatch(value, @"[^0-9]") || value.Length != 22) ? !value.StartsWith("99") : false);
        }
        private void ValidarTipo(String value)
        {
            this.Tipo = TipoCodigoBarraEnum.Invalido;
            // Takes the first prefix whose configured length equals the text length and whose
            // prefix text starts the value; a null list or no match leaves Tipo Invalido.
            var pref = this.Prefixos?.Find(x => x.QtTamanhoCb == value.Length && x.IdPrefixoCb == value.Substring(0, x.IdPrefixoCb.Length));
            if (pref != null)
            {
                this.Tipo = (TipoCodigoBarraEnum)(pref?.IdTipoCb);
            }
        }

        private void CarregarPrefixos()
        {
            // The list is cached under the type name PrefixoCodigoBarra, read once per parser, and
            // null when there is no cache manager.
            this.Prefixos = JALBEREXContext.CacheManager?.Get<List<PrefixoCodigoBarra>>(nameof(PrefixoCodigoBarra));
        }
        #endregion


    }
    /// <summary>
    /// One prefix rule: leading text, the barcode length it applies to, and the type id that
    /// ValidarTipo casts to TipoCodigoBarraEnum.
    /// </summary>
    public class PrefixoCodigoBarra
    {
        [Description("id_prefixo_cb")]
        public string IdPrefixoCb { get; set; }
        [Description("qt_tamanho_cb")]
        public int QtTamanhoCb { get; set; }
        [Description("id_tipo_cb")]
        public int IdTipoCb { get; set; }

    }

}
