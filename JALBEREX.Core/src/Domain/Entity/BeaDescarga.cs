/*
 * Holds one transport trip's unloading record: company, branch and trip codes, a timeline of
 * nullable dates with separate TimeSpan time-of-day values, distance and speed figures, five
 * answer fields, counts and percentages of dead and eliminated birds, supplier data and a list of
 * RFID entries. Most scalar properties carry a Description attribute with an upper-case
 * column-style name, while the Hr* times, Densidade, Rfids and the computed DsFornecedor carry
 * none. Each answer is held twice, as a nullable int Id and as a private RespostasBeaEnum field.
 * Its Resposta* property reads the Id first and falls back to the field. Setting a Resposta*
 * property updates both values and raises PropertyChanged through OnPropertyChanged.
 */
using JALBEREX.Common;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace JALBEREX.Core.Domain.Entity
{
    public class BeaDescarga
    {
        public BeaDescarga()
        {
            // Starts with an empty list so code can add RFID entries to a new instance without a
            // null check; the setter is public, so a caller can still replace the list, including
            // with null.
            Rfids = new List<BeaDescargaRFID>();
        }

        [Description("CD_EMPRESA")]
        public int CodigoEmpresa { get; set; }
        [Description("CD_FILIAL")]
        public int CodigoFilial { get; set; }
        [Description("CD_VIAGEM_TRANSPORTE")]
        public int CodigoViagemTransporte { get; set; }
        [Description("DT_HORA_ENTRADA")]
        public DateTime? DtHoraEntrada { get; set; }
        [Description("DT_INICIO_PENDURA")]
        public DateTime? DtInicioPendura { get; set; }
        /// <summary>
        /// The time parts live in these TimeSpan? properties, apart from the Dt* dates, and nothing
        /// in this class combines a date with its time.
        /// </summary>
        public TimeSpan? HrInicioPendura { get; set; }

        [Description("DT_RET_ALIMENTACAO")]
        public DateTime? DtRetiradaAlimentacao { get; set; }
        public TimeSpan? HrRetiradaAbatedouro { get; set; }

        [Description("DT_INICIO_CARREGAMENTO")]
        public DateTime? DtInicioCarregamento { get; set; }
        public TimeSpan? HrInicioCarregamento { get; set; }

        [Description("DT_FIM_CARREGAMENTO")]
        public DateTime? DtFimCarregamento { get; set; }
        public TimeSpan? HrFimCarregamento { get; set; }

        [Description("DT_CHEGADA_ABATEDOURO")]
        public DateTime? DtChegadaAbatedouro { get; set; }
        public TimeSpan? HrChegadaAbatedouro { get; set; }

        [Description("DT_INICIO_ABATE")]
        public DateTime? DtInicioAbate { get; set; }
        public TimeSpan? HrInicioAbate { get; set; }

        [Description("DT_FIM_ABATE")]
        public DateTime? DtFimAbate { get; set; }
        public TimeSpan? HrFimAbate { get; set; }

        [Description("DISTANCIA_ABATEDOURO")]
        public int? DistanciaAbatedouro { get; set; }
        [Description("VELOCIDADE_MEDIA")]
        public int? VelocidadeMedia { get; set; }
        [Description("QT_AVES_GAIOLA")]
        public int? QtAvesGaiola { get; set; }

        //Chegada Abate
        private Enum.RespostasBeaEnum _respostaAveDeitSelecionada = Enum.RespostasBeaEnum.NaoDefinido;
        /// <summary>
        /// IdAveDeitada is the stored value behind RespostaAveDeitadaSelecionada; any int can be
        /// assigned, and the getter casts it without a range check, so an int matching no named
        /// member comes back as an unnamed enum value.
        /// </summary>
        [Description("ID_AVE_DEITADA")]
        public int? IdAveDeitada { get; set; }
        /// <summary>
        /// When IdAveDeitada holds a value, e.g. 1, the getter returns (RespostasBeaEnum)1 whatever
        /// the private field holds; only while the Id is null does the field, initialised to
        /// NaoDefinido, show through.
        /// </summary>
        public Enum.RespostasBeaEnum RespostaAveDeitadaSelecionada
        {
            get
            {
                if(IdAveDeitada.HasValue)
                {
                    return (Enum.RespostasBeaEnum)IdAveDeitada.Value;
                }

                return _respostaAveDeitSelecionada;
            }
            set
            {
                // The comparison uses the private field, so the event fires only when the new
                // value differs from the last value set through this property, not necessarily
                // from what the getter currently returns.
                if (_respostaAveDeitSelecionada != value)
                {
                    _respostaAveDeitSelecionada = value;
                    IdAveDeitada = (int)value;
                    OnPropertyChanged("RespostaAveDeitadaSelecionada");
                }
            }
        }
        /// <summary>
        /// Same Id-first, field-fallback pattern as RespostaAveDeitadaSelecionada, applied to
        /// IdAveSolta.
        /// </summary>
        private Enum.RespostasBeaEnum _respostaAveSoltaSelecionada = Enum.RespostasBeaEnum.NaoDefinido;
        [Description("ID_AVE_SOLTA")]
        public int? IdAveSolta { get; set; }
        public Enum.RespostasBeaEnum RespostaAveSoltaSelecionada
        {
            get
            {
                if (IdAveSolta.HasValue)
                {
                    return (Enum.RespostasBeaEnum)IdAveSolta.Value;
                }

                return _respostaAveSoltaSelecionada;
            }
            set
            {
                if (_respostaAveSoltaSelecionada != value)
                {
                    _respostaAveSoltaSelecionada = value;
                    IdAveSolta = (int)value;
                    OnPropertyChanged("RespostaAveSoltaSelecionada");
                }
            }
        }
        /// <summary>
        /// Same pattern, applied to IdDescargaGaiola.
        /// </summary>
        private Enum.RespostasBeaEnum _respostaDescargaGaiolaSelecionada = Enum.RespostasBeaEnum.NaoDefinido;
        [Description("ID_DESCARGA_GAIOLA")]
        public int? IdDescargaGaiola { get; set; }
        public Enum.RespostasBeaEnum RespostaDescargaGaiolaSelecionada
        {
            get
            {
                if (IdDescargaGaiola.HasValue)
                {
                    return (Enum.RespostasBeaEnum)IdDescargaGaiola.Value;
                }

                return _respostaDescargaGaiolaSelecionada;
            }
            set
            {
                if (_respostaDescargaGaiolaSelecionada != value)
                {
                    // Here the Id is written before the private field, the reverse of the other
                    // four setters; no code runs between the two writes, so the result is the
                    // same.
                    IdDescargaGaiola = (int)value;
                    _respostaDescargaGaiolaSelecionada = value;
                    OnPropertyChanged("RespostaDescargaGaiolaSelecionada");
                }
            }
        }

        /// <summary>
        /// Same pattern, applied to IdGaiolaDanificada.
        /// </summary>
        private Enum.RespostasBeaEnum _respostaGaiolaDanificadaSelecionada = Enum.RespostasBeaEnum.NaoDefinido;
        [Description("ID_GAIOLA_DANIFICADA")]
        public int? IdGaiolaDanificada { get; set; }

        public Enum.RespostasBeaEnum RespostaGaiolaDanificadaSelecionada
        {
            get
            {
                if (IdGaiolaDanificada.HasValue)
                {
                    return (Enum.RespostasBeaEnum)IdGaiolaDanificada.Value;
                }

                return _respostaGaiolaDanificadaSelecionada;
            }
            set
            {
                if (_respostaGaiolaDanificadaSelecionada != value)
                {
                    _respostaGaiolaDanificadaSelecionada = value;
                    IdGaiolaDanificada = (int)value;
                    OnPropertyChanged("RespostaGaiolaDanificadaSelecionada");
                }
            }
        }

        /// <summary>
        /// Same pattern, applied to IdGaiolaFechada.
        /// </summary>
        private Enum.RespostasBeaEnum _respostaGaiolaFechadaSelecionada = Enum.RespostasBeaEnum.NaoDefinido;
        [Description("ID_GAIOLA_FECHADA")]
        public int? IdGaiolaFechada { get; set; }

        public Enum.RespostasBeaEnum RespostaGaiolaFechadaSelecionada
        {
            get
            {
                if (IdGaiolaFechada.HasValue)
                {
                    return (Enum.RespostasBeaEnum)IdGaiolaFechada.Value;
                }

                return _respostaGaiolaFechadaSelecionada;
            }
            set
            {
                if (_respostaGaiolaFechadaSelecionada != value)
                {
                    _respostaGaiolaFechadaSelecionada = value;
                    IdGaiolaFechada = (int)value;
                    OnPropertyChanged("RespostaGaiolaFechadaSelecionada");
                }
            }
        }
        [Description("QT_AVES_MORTAS_VEICULO")]
        public int? QtAvesMortasVeiculo { get; set; }
        /// <summary>
        /// The percentages are plain settable values; nothing in this class derives them from
        /// QtAvesMortasVeiculo, QtEliminadaPendura or QtAvesGaiola.
        /// </summary>
        [Description("PERCENTUAL_AVES_MORTAS")]
        public decimal? PercentualAvesMortas { get; set; }
        [Description("QT_ELIMINADA_PENDURA")]
        public int? QtEliminadaPendura { get; set; }
        [Description("PERCENTUAL_AVES_ELI_PEND")]
        public decimal? PercentAvesEliminadaPendura { get; set; }
        [Description("CD_BASE_FORNECEDOR")]
        public int? CdBaseFornecedor { get; set; }
        [Description("CD_ESTAB_FORNECEDOR")]
        public int? CdEstabFornecedor { get; set; }
        [Description("NM_RAZAO_SOCIAL")]
        public string NmFornecedor { get; set; }
        public List<BeaDescargaRFID> Rfids { get; set; }

        /// <summary>
        /// Built by string interpolation, which renders null as empty text: base 12, establishment
        /// 3 and name "X" give "12/3- X", and with all three null the result is "/- ".
        /// </summary>
        public string DsFornecedor { get { return $"{CdBaseFornecedor}/{CdEstabFornecedor}- {NmFornecedor}"; } }
        [Description("CD_PROGRAMA")]
        public string CdPrograma { get; set; }
        [Description("CD_USUARIO")]
        public string CdUsuario { get; set; }
        /// <summary>
        /// Carries no Description attribute, and nothing in this class sets or computes it.
        /// </summary>
        public decimal? Densidade { get; set; }

        /// <summary>
        /// Only the five Resposta* setters raise this event; every other property is an
        /// auto-property and changes without notification.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            // The null-conditional call skips raising when no handler is subscribed and reads the
            // delegate once, so a handler removed between check and call cannot cause a null
            // reference.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
