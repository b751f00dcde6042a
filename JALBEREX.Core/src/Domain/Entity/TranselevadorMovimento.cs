/*
 * Holds one movement row whose JSON text may carry the marker GUID_NET. Setting DsJson stores the
 * text and then calls GerarGuidJson. That method replaces every occurrence of the marker with one
 * new Guid and also records that Guid in Id, so the JSON and Id match.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class TranselevadorMovimento
    {
        private string _dsJson;

        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("sq_movimento")]
        public long SqMovimento { get; set; }

        [Description("cd_grupo")]
        public long CdGrupo { get; set; }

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
            // Null JSON, or JSON without the marker, leaves Id unchanged, so it keeps any earlier
            // value or Guid.Empty. Each assignment that contains the marker produces a different
            // Guid.
            if (_dsJson != null && _dsJson.Contains(matchString))
            {
                Id = Guid.NewGuid();
                _dsJson = _dsJson.Replace(matchString, Id.ToString());
            }
        }
    }
}
