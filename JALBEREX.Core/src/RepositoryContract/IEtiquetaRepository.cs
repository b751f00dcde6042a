/*
 * Declares asynchronous label operations, with Listar overloaded three ways by argument count. The
 * ConsultaParametros members return System.Data DataSet objects instead of typed entities, leaving
 * callers to read the tables and columns themselves.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface IEtiquetaRepository
    {
        Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial);

        Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma);

        /// <summary>
        /// The widest overload adds item, type and an idControlaitem bool, and cdEtiqueta is its
        /// only nullable argument.
        /// </summary>
        Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma, int cdItem, int cdTipoEtiqueta, bool idControlaitem, int? cdEtiqueta);

        Task<List<EtiquetaVariavel>> ListarVariavel(int cdEtiqueta);

        Task<List<VariavelItem>> ListarVariaveisItem(int cdEtiqueta, int cdItem);

        Task<List<ImagensEtiqueta>> ListarImagemEtiqueta(int cdEtiqueta, int cdItem, string dsConexao);

        /// <summary>
        /// cdInventario is nullable, while the other ConsultaParametros members take only
        /// non-nullable values.
        /// </summary>
        Task<DataSet> ConsultaParametrosEtiquetaPalete(string cdBarra, int? cdInventario);

        Task<DataSet> ConsultaParametrosEtiquetaCaixa(string cdBarra);

        Task<DataSet> ConsultaParametrosEtiquetaVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao, DateTime dtInicioValidade, int cdTurno, string cdBarraPalete);

        /// <summary>
        /// Shares the first five arguments and cdTurno with the volume variant. In place of
        /// cdBarraPalete it takes dtValidade, nrLote and a qtEtiqueta count.
        /// </summary>
        Task<DataSet> ConsultaParametrosEtiquetaItem(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao, DateTime dtInicioValidade, DateTime dtValidade, string nrLote, int cdTurno, int qtEtiqueta);

        Task<DataSet> ConsultaParametrosEtiquetaTransformacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivo);

        Task InserirImagemEnviada(int cdImage, string dsConexao);

        /// <summary>
        /// The argument order is reversed from InserirImagemEnviada, with dsConexao first, and
        /// cdImage is nullable only here.
        /// </summary>
        Task ExcluirImagemEnviada(string dsConexao, Nullable<int> cdImage);

        Task ImprimirCompartilhadaViaBanco(string dsTexto, string dsFila);

        Task<string> ObterNomeDiretorioBanco(string dsPath);

        Task ImprimirEtiquetaPaleteAgrupador(int cdEmpresa, int cdFilial, int qtEtiqueta, int cdPlataforma, string cdUsuario);
    }
}
