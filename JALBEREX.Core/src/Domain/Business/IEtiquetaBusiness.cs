/*
 * Declares the asynchronous contract for Etiqueta data and printing. Listar overloads narrow the
 * same query with more keys. The ConsultaParametros methods return untyped DataSet results built
 * from cdBarra strings or from item, date and turno values. The remaining members insert, delete
 * and list images by dsConexao, and print. Every member returns a Task that callers await before
 * using any result.
 */
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IEtiquetaBusiness
    {
        /// <summary>
        /// blnSomenteAtivos defaults to true in this and the next two overloads. The
        /// eight-parameter overload has no defaults, so callers of that one must pass it
        /// explicitly.
        /// </summary>
        Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial, bool blnSomenteAtivos = true);
        Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma, bool blnSomenteAtivos = true);
        Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma, int cdItem, int cdTipoEtiqueta, bool blnSomenteAtivos = true);
        /// <summary>
        /// Unlike the other overloads, this one takes idControlaitem and a nullable cdEtiqueta, and
        /// every argument is required.
        /// </summary>
        Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma, int cdItem, int cdTipoEtiqueta, bool blnSomenteAtivos, bool idControlaitem, int? cdEtiqueta);
        Task<List<EtiquetaVariavel>> ListarVariavel(int cdEtiqueta, bool blnSomenteAtivos = true);
        Task<List<VariavelItem>> ListarVariaveisItem(int cdEtiqueta, int cdItem);
        Task<List<ImagensEtiqueta>> ListarImagemEtiqueta(int cdEtiqueta, int cdItem, string dsConexao);
        /// <summary>
        /// cdInventario is nullable, so callers can ask for palete parameters without an inventory
        /// key. The DataSet's tables and columns are set only by the implementation, not by this
        /// signature.
        /// </summary>
        Task<DataSet> ConsultaParametrosEtiquetaPalete(string cdBarra, int? cdInventario);
        Task<DataSet> ConsultaParametrosEtiquetaCaixa(string cdBarra);
        Task<DataSet> ConsultaParametrosEtiquetaVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao, DateTime dtInicioValidade, int cdTurno, string cdBarraPalete);
        Task<DataSet> ConsultaParametrosEtiquetaItem(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao, DateTime dtInicioValidade, DateTime dtValidade, string nrLote, int cdTurno, int qtEtiqueta);
        Task<DataSet> ConsultaParametrosEtiquetaTransformacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivo);
        Task InserirImagemEnviada(int cdImage, string dsConexao);
        /// <summary>
        /// dsConexao comes first and cdImage is nullable here, the reverse of InserirImagemEnviada,
        /// so argument lists must not be copied between the two.
        /// </summary>
        Task ExcluirImagemEnviada(string dsConexao, int? cdImage);
        Task ImprimirCompartilhadaViaBanco(string dsTexto, string dsFila);
        Task<bool> VerificarExisteAllDirectories(string dsPath);
        /// <summary>
        /// Takes the same parameters as IImpressaoBusiness.ImprimirEtiquetaPaleteAgrupador.
        /// </summary>
        Task ImprimirEtiquetaPaleteAgrupador(int cdEmpresa, int cdFilial, int qtEtiqueta, int cdPlataforma, string cdUsuario);
    }
}
