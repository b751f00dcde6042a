/*
 * Holds one item row whose JSON text, on assignment, has every GUID_NET marker replaced by a
 * single new Guid that is also stored in Id.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class TranselevadorProduto
    {
        private string _dsJson;

        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_item")]
        public int CdItem { get; set; }

        [Description("ds_json")]
        public string DsJson
        {
            get { return _dsJson; }
            set
            {
                _dsJson = value;
                GerarGuidJson();
            }
        }

        public Guid Id { get; set; }

        private void GerarGuidJson()
        {
            string matchString = "GUID_NET";
            // Assigning null to DsJson makes this call throw NullReferenceException, after _dsJson
            // has already been set to null. Text without the marker leaves Id as it was.
            if (_dsJson.Contains(matchString))
            {
                Id = Guid.NewGuid();
                _dsJson = _dsJson.Replace(matchString, Id.ToString());
            }
        }
    }
}
