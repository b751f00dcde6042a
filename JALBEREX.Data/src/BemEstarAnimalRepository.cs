/*
 * Repository for BeaDescarga records and their RFID rows, using stored procedures in the
 * JALBEREX7275 package and one scalar SQL function through the ORM. Reads either list trips
 * filtered by company, branch, an optional trip code and an optional entry-time window, or load
 * one BeaDescarga together with its RFID rows from two output cursors in a single call. Writes go
 * through separate procedures for the header record and for each RFID record, so saving a header
 * and its tags takes one call per record. Every method wraps its synchronous ORM call in Task.Run.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JALBEREX.Data {
	public class BemEstarAnimalRepository : BaseRepository, IBemEstarAnimalRepository {
		/// <summary>
		/// The bind placeholder names match the dictionary keys built in ValidaRFID; selecting from
		/// dual yields one row holding the function's result.
		/// </summary>
		private const string SQLFunValidaRFID = "select JALBEREX7275.F_AssocRfid_ValidaRFID(:p_cd_empresa, :p_cd_filial, :p_cd_rfid) from dual ";

		public BemEstarAnimalRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) {
		}

		/// <summary>
		/// CdViagem and both dates are nullable and reach the procedure as null when absent.
		/// </summary>
		public async Task<List<RecebimentoViagemAves>> ListarViagemAves(int cdEmpresa, int cdFilial, int? CdViagem, DateTime? DtHoraEntradaInicio, DateTime? DtHoraEntradaFim) {
			return await Task.Run(() => {
				var parameters = new Dictionary<string, object> {
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial },
					{ "p_cd_viagem", CdViagem },
					{ "P_DT_ENTRADA_INICIO", DtHoraEntradaInicio },
					{ "P_DT_ENTRADA_FIM", DtHoraEntradaFim }
				};
				var refCursor = "o_cRefCursor";
				var r = ORM.LoadList<RecebimentoViagemAves>("JALBEREX7275.P_AssocRfid_ListarViagem", parameters, refCursor);
				return r;
			});
		}

		/// <summary>
		/// Reads the trip's header and RFID rows in one procedure call and returns the first header
		/// with the RFID rows attached, or null when the header cursor is empty.
		/// </summary>
		public async Task<BeaDescarga> ObterDescargaBea(RecebimentoViagemAves viagem) {
			return await Task.Run(() => {
				var parameters = new Dictionary<string, object>();
				parameters.Add("p_cd_empresa", viagem.CodigoEmpresa);
				parameters.Add("p_cd_filial", viagem.CodigoFilial);
				parameters.Add("P_CD_VIAGEM", viagem.CodigoViagemTransporte);
				// The cursor names are listed in the same order as the first two type arguments:
				// BeaDescarga rows, then BeaDescargaRFID rows.
				var refCursor = new string[] { "o_cRefCursorDescBea", "o_cRefCursorDescBeaRFID" };
				var descargaBea = ORM.LoadMultiple<BeaDescarga, BeaDescargaRFID, BeaDescarga>("JALBEREX7275.P_AssocRfid_ConsultaDescBea", parameters, refCursor, true,
					(p, rfid) => {
						// Only the first header row receives the RFID rows; if there are several
						// headers the others are left as loaded, and if there are none the RFID
						// rows are dropped.
						var beaDescarga = p.FirstOrDefault();
						if (beaDescarga != null) {
							beaDescarga.Rfids.AddRange(rfid);
						}
						return p;
					}
				);
				// The combiner returns the whole header list, so this picks the same first row
				// that got the RFIDs, or null.
				return descargaBea.FirstOrDefault();
			});
		}

		public async Task<bool> ValidaRFID(int cdEmpresa, int cdFilial, string cdRfid) {
			return await Task.Run(() => {
				Dictionary<string, object> p = new Dictionary<string, object> {
					{ "p_cd_empresa", cdEmpresa },
					{ "p_cd_filial", cdFilial },
					{ "p_cd_rfid", cdRfid }
				};

				// The function's value is not inspected: any non-null result makes the method
				// return true, and a null result returns false.
				var r = ORM.ExecuteScalar<string>(SQLFunValidaRFID, p);
				return r != null;
			});
		}

		/// <summary>
		/// Sends each field of the record as its own named parameter; the Rfids list is not part of
		/// this call, and RFID rows are saved through SalvarBeaDescargaRFID.
		/// </summary>
		public async Task SalvarBeaDescarga(BeaDescarga infoDescargaViagem) {
			await Task.Run(() => {
				var parameters = new Dictionary<string, object> {
					{ "p_cd_empresa", infoDescargaViagem.CodigoEmpresa },
					{ "p_cd_filial", infoDescargaViagem.CodigoFilial },
					{ "p_cd_viagem_transporte", infoDescargaViagem.CodigoViagemTransporte },
					{ "p_dt_hora_entrada", infoDescargaViagem.DtHoraEntrada },
					{ "p_dt_inicio_pendura", infoDescargaViagem.DtInicioPendura },
					{ "p_dt_ret_alimentacao", infoDescargaViagem.DtRetiradaAlimentacao },
					{ "p_dt_inicio_carregamento", infoDescargaViagem.DtInicioCarregamento },
					{ "p_dt_fim_carregamento", infoDescargaViagem.DtFimCarregamento },
					{ "p_dt_chegada_abatedouro", infoDescargaViagem.DtChegadaAbatedouro },
					{ "p_dt_inicio_abate", infoDescargaViagem.DtInicioAbate },
					{ "p_dt_fim_abate", infoDescargaViagem.DtFimAbate },
					{ "p_distancia_abatedouro", infoDescargaViagem.DistanciaAbatedouro },
					{ "p_velocidade_media", infoDescargaViagem.VelocidadeMedia },

					{ "p_qt_aves_gaiola", infoDescargaViagem.QtAvesGaiola },
					{ "p_id_ave_deitada", infoDescargaViagem.IdAveDeitada },
					{ "p_id_ave_solta", infoDescargaViagem.IdAveSolta },
					{ "p_id_descarga_gaiola", infoDescargaViagem.IdDescargaGaiola },
					{ "p_id_gaiola_danificada", infoDescargaViagem.IdGaiolaDanificada },
					{ "p_id_gaiola_fechada", infoDescargaViagem.IdGaiolaFechada },
					{ "p_qt_aves_mortas_veiculo", infoDescargaViagem.QtAvesMortasVeiculo },
					{ "p_qt_eliminada_pendura", infoDescargaViagem.QtEliminadaPendura },

					{ "p_cd_base_fornecedor", infoDescargaViagem.CdBaseFornecedor },
					{ "p_cd_estab_fornecedor", infoDescargaViagem.CdEstabFornecedor },
					{ "p_nm_razao_social", infoDescargaViagem.NmFornecedor },
					{ "p_cd_programa", infoDescargaViagem.CdPrograma },
					{ "p_cd_usuario", infoDescargaViagem.CdUsuario }
				};
				ORM.Execute("JALBEREX7275.P_AssocRfid_SalvarDescargaBea", parameters);
			});
		}

		/// <summary>
		/// Saves one RFID row and carries the trip keys and entry time itself, rather than taking
		/// them from a BeaDescarga.
		/// </summary>
		public async Task SalvarBeaDescargaRFID(BeaDescargaRFID infoDescargaViagem) {
			await Task.Run(() => {
				var parameters = new Dictionary<string, object> {
					{ "p_cd_empresa", infoDescargaViagem.CodigoEmpresa },
					{ "p_cd_filial", infoDescargaViagem.CodigoFilial },
					{ "p_cd_viagem_transporte", infoDescargaViagem.CodigoViagemTransporte },
					{ "p_cd_rfid", infoDescargaViagem.CdRFID },
					{ "p_dt_hora_entrada", infoDescargaViagem.DtHoraEntrada },
					{ "p_cd_programa", infoDescargaViagem.CdPrograma },
					{ "p_cd_usuario", infoDescargaViagem.CdUsuario }
				};
				ORM.Execute("JALBEREX7275.P_AssocRfid_SalvarBeaRFID", parameters);
			});
		}
	}
}
