/*
 * Maps container queries and updates to procedures in the JALBEREX7576 package through the
 * inherited ORM. Each implemented method packs its arguments into a named-parameter dictionary and
 * runs the blocking ORM call inside Task.Run. Reads come back through the out cursor
 * "o_cRefCursor" and are mapped to ContainerPatioDTO. Writes call a procedure and read nothing
 * back. Obter and Listar call the same listing procedure and differ only in the container argument
 * and in whether one row or a list is mapped.
 */
using System;
using System.Collections.Generic;
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Common.ORM;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using System.Data;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.DTO;

namespace JALBEREX.Data
{
    /// <summary>
    /// Container Repository
    /// </summary>
    public class ContainerRepository : BaseRepository, IContainerRepository
    {

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="orm">objeto do ORM</param>
        /// <param name="env">objeto de configuração</param>
        public ContainerRepository(IORM orm, JALBEREXEnvironment env)
            : base(orm, env)
        {
        }


        /// <summary>
        /// Fetches one container by number for a company and branch; Load maps the cursor to a
        /// single ContainerPatioDTO.
        /// </summary>
        public async Task<ContainerPatioDTO> Obter(int cdEmpresa, int cdFilial, string nrContainer)
        {
            return await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                    {"p_cd_empresa", cdEmpresa},
                    {"p_cd_filial", cdFilial},
                    {"p_cd_container", nrContainer}
                };

                string nomeCursorRetorno = "o_cRefCursor";

                // The same procedure serves Listar; here the container number is supplied, so the
                // result is narrowed to that container.
                return this.ORM.Load<ContainerPatioDTO>("JALBEREX7576.PrcListarContainer", parametrosEntrada, nomeCursorRetorno, false);
            });
        }

        /// <summary>
        /// Listar
        /// </summary>
        /// <returns>retorna lista de container</returns>
        public async Task<List<ContainerPatioDTO>> Listar(int cdEmpresa, int cdFilial)
        {
            // Uses the procedure shared with Obter, but with the container code left null and the
            // rows mapped to a List.
            return await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                    {"p_cd_empresa", cdEmpresa},
                    {"p_cd_filial", cdFilial},
                    {"p_cd_container", null}
                };

                string nomeCursorRetorno = "o_cRefCursor";

                // CommandType.StoredProcedure is passed explicitly here, while Obter calls the
                // same procedure without it.
                return this.ORM.LoadList<ContainerPatioDTO>("JALBEREX7576.PrcListarContainer", parametrosEntrada, nomeCursorRetorno, false, CommandType.StoredProcedure);
            });
        }

        /// <summary>
        /// Atualiza Container
        /// </summary>
        /// <param name="container"></param>
        public async Task AtualizarContainer(CadastroContainer container)
        {
            await Task.Run(() =>
            {
                // The update identifies the container by its number alone; unlike the other calls,
                // no company or branch is sent.
                var parametrosEntrada = new Dictionary<string, object>
                {
                    { "p_cd_container", container.NrContainer },
                    { "p_id_tipo", container.IdTipoContainer },
                    { "p_id_tamanho", container.IdTamanhoContainer },
                    { "p_qt_peso_tara", container.QtPesoTara },
                    { "p_qt_payload", container.QtPayload },
                    { "p_qt_peso_maximo", container.QtPesoMaximo },
                    { "p_cd_prestador_servico_exp", container.CdPrestadorServicoExp },
                    { "p_cd_usuario", container.CdUsuario },
                    { "p_id_situacao", container.IdSituacao }
                };

                this.ORM.Execute("JALBEREX7576.Prc_7707_AtualizarContainer", parametrosEntrada);
            });
        }

        public Task<ContainerMovimento> InserirMovimento(ContainerMovimento cntrMvt)
        {
            throw new NotSupportedException();
        }

        public Task AtualizarMovimento(ContainerMovimento cntrMvt)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Records a container's placement at a storage position; the addressing date from the DTO
        /// is bound to p_dt_entrada.
        /// </summary>
        public async Task Enderecar(CntrEnderecamento enderecar)
        {
            await Task.Run(() =>
            {
                // The trailing comma after the last entry is legal in a C# collection initializer
                // and adds nothing.
                var parametrosEntrada = new Dictionary<string, object>
                {
                    { "p_cd_empresa", enderecar.CdEmpresa },
                    { "p_cd_filial", enderecar.CdFilial },
                    { "p_nr_container", enderecar.NrContainer },
                    { "p_cd_estocagem_posicao", enderecar.CdPosicao },
                    { "p_dt_entrada", enderecar.DtEnderecamento },
                    { "p_ds_observacao", enderecar.DsObservacao },
                    { "p_cd_usuario", enderecar.CdUsuario },
                    { "p_cd_controle", enderecar.CdControle },
                };

                this.ORM.Execute("JALBEREX7576.PrcEnderecarContainer", parametrosEntrada);
            });
        }

        /// <summary>
        /// Stores one temperature reading and its set point for a container through
        /// PrcInserirTemperatura, with no value read back.
        /// </summary>
        public async Task InserirTemperatura(CntrTemperatuda temperatura)
        {
            await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                    { "p_cd_empresa", temperatura.CdEmpresa },
                    { "p_cd_filial", temperatura.CdFilial },
                    { "p_nr_container", temperatura.NrContainer },
                    { "p_dt_medicao",  temperatura.DtMedicao},
                    { "p_qt_temperatura",  temperatura.QtTemperatura},
                    { "p_ds_observacao", temperatura.DsObservacao},

                    { "p_cd_usuario", temperatura.CdUsuario },
                    { "p_cd_controle", temperatura.CdControle },
                    { "p_qt_set_point",  temperatura.QtSetPoint},
                };

                this.ORM.Execute("JALBEREX7576.PrcInserirTemperatura", parametrosEntrada);
            });
        }
    }
}
