using System;
using System.Collections.Generic;
using System.Data;

namespace JALBEREX.Common
{
    /// <summary>
    /// Data access contract. Disposing it ends its use of Connection and Transaction.
    /// </summary>
    public interface IORM : IDisposable
    {
        /// <summary>
        /// Contém informações para poder acessar o servidor remoto caso necessário (configurado no aplicativo TesteJALBEREX).
        /// </summary>
        XML.FilialXML FilialRemoteConnection { get; set; }
        /// <summary>
        /// Conexão a propriedade Connection se encarrega de criar uma conexão dependendo do ambiente (MOBILE ou SERVER)
        /// </summary>
        IDbConnection Connection { get; set; }
        /// <summary>
        /// Controle de transação
        /// </summary>
        IDbTransaction Transaction { get; set; }

        /// <summary>
        /// Método padrão para executar
        /// </summary>
        /// <param name="sql"></param>
        void Execute(string sql);

        /// <summary>
        /// Metodo sobrecarregado para definir o tipo de comando
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="cmdType"></param>
        void Execute(string sql, CommandType cmdType);

        /// <summary>
        /// Metodo sobrecarregado para passar parametros
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        void Execute(string sql, Dictionary<string, object> parameters);

        /// <summary>
        /// Metodo sobrecarregado para definir o tipo da consulta + parametros
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <param name="cmdType"></param>
        void Execute(string sql, Dictionary<string, object> parameters, CommandType cmdType);

        /// <summary>
        /// Metodo sobrecarregado para definir parametros e parametros de saida
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <param name="outParameters"></param>
        /// <param name="cmdType"></param>
        void Execute(string sql, Dictionary<string, object> parameters, Dictionary<string, object> outParameters, CommandType cmdType);

        /// <summary>
        /// Metodo sobrecarregado para definir parametros, parametros de saida e parametros de Blob.
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <param name="outParameters"></param>
        /// <param name="lobParameters"></param>
        /// <param name="cmdType"></param> 
        void Execute(string sql, Dictionary<string, object> parameters, Dictionary<string, object> outParameters, Dictionary<string, object> lobParameters, CommandType cmdType);

        /// <summary>
        /// Devolve o primeiro valor ou valor padrão do tipo definido passado na query
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        T ExecuteScalar<T>(string sql);

        /// <summary>
        /// Devolve o primeiro valor ou valor padrão do tipo definido passado na query com parametros
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        T ExecuteScalar<T>(string sql, Dictionary<string, object> parameters);

        /// <summary>
        /// Carrega a primeira tupla no cursor definido para o tipo definido. O último parametro determina se a coluna deve ser atrelada pela Descrição.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <param name="refCursorName"></param>
        /// <param name="mapByDescription"></param>
        /// <returns></returns>
        T Load<T>(string sql, string refCursorName, bool mapByDescription);

        /// <summary>
        /// Carrega a primeira tupla no cursor definido para o tipo definido. O último parametro determina se a coluna deve ser atrelada pela Descrição.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <param name="refCursorName"></param>
        /// <param name="mapByDescription"></param>
        /// <returns></returns>
        T Load<T>(string sql, Dictionary<string, object> parameters, string refCursorName, bool mapByDescription = true);

        /// <summary>
        /// Carrega o cursor passado para lista <T> com os parametros passados. Define se deve mapear as colunas pela description ou name.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <param name="refCursorName"></param>
        /// <param name="mapByDescription"></param>
        /// <returns></returns>
        List<T> LoadList<T>(string sql, Dictionary<string, object> parameters, string refCursorName, bool mapByDescription = true);

        /// <summary>
        /// Carrega o cursor passado para lista <T> com os parametros passados. Metodo sobrecarregado que define o tipo do comando.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <param name="refCursorName"></param>
        /// <param name="mapByDescription"></param>
        /// <param name="cmdType"></param>
        /// <returns></returns>
        List<T> LoadList<T>(string sql, Dictionary<string, object> parameters, string refCursorName, bool mapByDescription, CommandType cmdType);

        /// <summary>
        /// Carrega o cursor passado para lista <T> com os parametros passados. Mapeia dois tipos por linha e envia para serem tratados no func
        /// </summary>
        /// <typeparam name="TFirst"></typeparam>
        /// <typeparam name="TSecond"></typeparam>
        /// <typeparam name="TReturn"></typeparam>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <param name="refCursorName"></param>
        /// <param name="mapByDescription"></param>
        /// <returns></returns>
        List<TReturn> LoadList<TFirst, TSecond, TReturn>(string sql, Dictionary<string, object> parameters, string refCursorName, bool mapByDescription, Func<TFirst, TSecond, TReturn> func, string splitOn);

        /// <summary>
        /// Carrega o cursor passado para lista <T> com os parametros passados. Mapeia três tipos por linha e envia para serem tratados no func
        /// </summary>
        /// <typeparam name="TFirst"></typeparam>
        /// <typeparam name="TSecond"></typeparam>
        /// <typeparam name="TThird"></typeparam>
        /// <typeparam name="TReturn"></typeparam>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <param name="refCursorName"></param>
        /// <param name="mapByDescription"></param>
        /// <returns></returns>
        List<TReturn> LoadList<TFirst, TSecond, TThird, TReturn>(string sql, Dictionary<string, object> parameters, string refCursorName, bool mapByDescription, Func<TFirst, TSecond, TThird, TReturn> func, string splitOn);

        /// <summary>
        /// Carrega os cursores passados para listas com os parametros passados. Metodo Query Multiple com dois retornos e envia as listas para serem tratadas no func
        /// </summary>
        /// <typeparam name="TFirst"></typeparam>
        /// <typeparam name="TSecond"></typeparam>
        /// <typeparam name="TReturn"></typeparam>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <param name="refCursorNames"></param>
        /// <param name="mapByDescription"></param>
        /// <returns></returns>
        List<TReturn> LoadMultiple<TFirst, TSecond, TReturn>(string sql, Dictionary<string, object> parameters, string[] refCursorNames, bool mapByDescription, Func<List<TFirst>, List<TSecond>, List<TReturn>> func);

        /// <summary>
        /// Carrega os cursores passados para listas com os parametros passados. Metodo Query Multiple com três retornos e envia as listas para serem tratadas no func
        /// </summary>
        /// <typeparam name="TFirst"></typeparam>
        /// <typeparam name="TSecond"></typeparam>
        /// <typeparam name="TThird"></typeparam>
        /// <typeparam name="TReturn"></typeparam>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <param name="refCursorNames"></param>
        /// <param name="mapByDescription"></param>
        /// <returns></returns>
        List<TReturn> LoadMultiple<TFirst, TSecond, TThird, TReturn>(string sql, Dictionary<string, object> parameters, string[] refCursorNames, bool mapByDescription, Func<List<TFirst>, List<TSecond>, List<TThird>, List<TReturn>> func);

        /// <summary>
        /// Carrega os cursores passados para listas com os parametros passados. Metodo Query Multiple com quatro retornos e envia as listas para serem tratadas no func
        /// </summary>
        /// <typeparam name="TFirst"></typeparam>
        /// <typeparam name="TSecond"></typeparam>
        /// <typeparam name="TThird"></typeparam>
        /// <typeparam name="TFourth"></typeparam>
        /// <typeparam name="TReturn"></typeparam>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <param name="refCursorNames"></param>
        /// <param name="mapByDescription"></param>
        /// <returns></returns>
        List<TReturn> LoadMultiple<TFirst, TSecond, TThird, TFourth, TReturn>(string sql, Dictionary<string, object> parameters, string[] refCursorNames, bool mapByDescription, Func<List<TFirst>, List<TSecond>, List<TThird>, List<TFourth>, List<TReturn>> func);

        /// <summary>
        /// Carrega os cursores passados para listas com os parametros passados. Metodo Query Multiple com cinco retornos e envia as listas para serem tratadas no func
        /// </summary>
        /// <typeparam name="TFirst"></typeparam>
        /// <typeparam name="TSecond"></typeparam>
        /// <typeparam name="TThird"></typeparam>
        /// <typeparam name="TFourth"></typeparam>
        /// <typeparam name="TFifth"></typeparam>
        /// <typeparam name="TReturn"></typeparam>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <param name="refCursorNames"></param>
        /// <param name="mapByDescription"></param>
        /// <returns></returns>
        List<TReturn> LoadMultiple<TFirst, TSecond, TThird, TFourth, TFifth, TReturn>(string sql, Dictionary<string, object> parameters, string[] refCursorNames, bool mapByDescription, Func<List<TFirst>, List<TSecond>, List<TThird>, List<TFourth>, List<TFifth>, List<TReturn>> func);

        /// <summary>
        /// Retorna Dictionary de Keyvalue para o tipo passado
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        List<KeyValuePair<string, T>> LoadDictionary<T>(string sql, Dictionary<string, object> parameters);

        /// <summary>
        /// Retorna um DataSet com o cursores passados
        /// </summary>
        DataSet LoadDataSet(string sql, Dictionary<string, object> parameters, string[] refCursorNames);
    }

    /// <summary>
    /// Integration variant: bound to XML.Configuration and takes no cursor names or command types.
    /// </summary>
    public interface IORMIntegration
    {
        /// <summary>
        /// Configuration supplies the connection settings for this variant.
        /// </summary>
        XML.Configuration Configuration { get; set; }
        void Execute(string sql);
        void Execute(string sql, Dictionary<string, object> parameters);
        void Execute(string sql, Dictionary<string, object> parameters, Dictionary<string, object> outParameters);
        T ExecuteScalar<T>(string sql);
        T ExecuteScalar<T>(string sql, Dictionary<string, object> parameters);
        T Load<T>(string sql);
        T Load<T>(string sql, Dictionary<string, object> parameters);
        List<KeyValuePair<string, T>> LoadDictionary<T>(string sql, Dictionary<string, object> parameters);
        List<T> LoadList<T>(string sql);
        List<T> LoadList<T>(string sql, Dictionary<string, object> parameters);
        List<TReturn> LoadMultiple<TFirst, TSecond, TReturn>(string sql, Dictionary<string, object> parameters, Func<List<TFirst>, List<TSecond>, List<TReturn>> func);
        List<TReturn> LoadMultiple<TFirst, TSecond, TThird, TFourth, TFifth, TReturn>(string sql, Dictionary<string, object> parameters, Func<List<TFirst>, List<TSecond>, List<TThird>, List<TFourth>, List<TFifth>, List<TReturn>> func);
        List<TReturn> LoadMultiple<TFirst, TSecond, TThird, TFourth, TReturn>(string sql, Dictionary<string, object> parameters, Func<List<TFirst>, List<TSecond>, List<TThird>, List<TFourth>, List<TReturn>> func);
        List<TReturn> LoadMultiple<TFirst, TSecond, TThird, TReturn>(string sql, Dictionary<string, object> parameters, Func<List<TFirst>, List<TSecond>, List<TThird>, List<TReturn>> func);
    }
}
