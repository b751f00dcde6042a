using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class Versao
    {
        public static string MascaraVersao = "0.0.0.0";

        public Versao()
        {

        }

        public Versao(int iMajor, int iMinor, int iBuild, int iRevision)
        {
            this.iMajor = iMajor;
            this.iMinor = iMinor;
            this.iBuild = iBuild;
            this.iRevision = iRevision;
            // Keeps the text form in step with the four parts.
            this._versionNumber = this.GetEncodeVersion();
        }

        public Versao(string versioNumber)
        {
            this.VersionNumber = versioNumber;
        }

        private string _versionNumber = Versao.MascaraVersao;

        public int iMajor { get; private set; }
        public int iMinor { get; private set; }
        public int iBuild { get; private set; }
        public int iRevision { get; private set; }

        public string VersionNumber
        {
            get { return this._versionNumber; }
            // Stores the text rebuilt from the parsed parts rather than the given value.
            set { this.DecodeVersion(value); }
        }

        public override bool Equals(object obj)
        {
            Versao target = (Versao)obj;
            return this.VersionNumber == target.VersionNumber;
        }

        public override int GetHashCode()
        {
            return this.VersionNumber.GetHashCode();
        }

        public override string ToString()
        {
            return this._versionNumber;
        }

        /// <summary>
        /// Parsing never throws on malformed text; unreadable parts simply stay zero.
        /// </summary>
        public static Versao Parse(string numeroVersao)
        {
            return new Versao(numeroVersao);
        }

        private void DecodeVersion(string versionString)
        {
            // A null string leaves the previous value unchanged.
            if (versionString == null)
                return;

            string[] aVersionElements = versionString.Split('.');

            var iTemp = 0;
            var iLenData = aVersionElements.Length;

            if (iLenData > 0 && int.TryParse(aVersionElements[0], out iTemp))
                this.iMajor = iTemp;

            if (iLenData > 1 && int.TryParse(aVersionElements[1], out iTemp))
                this.iMinor = iTemp;

            if (iLenData > 2 && int.TryParse(aVersionElements[2], out iTemp))
                this.iBuild = iTemp;

            if (iLenData > 3 && int.TryParse(aVersionElements[3], out iTemp))
                this.iRevision = iTemp;

            // Rebuilds the text from the parsed parts, so extra elements beyond four are dropped.
            this._versionNumber = this.GetEncodeVersion();
        }

        private string GetEncodeVersion()
        {
            return string.Format("{0}.{1}.{2}.{3}", this.iMajor, this.iMinor, this.iBuild, this.iRevision);
        }
    }
}
