/*
 * Builds the printer command text for labels from their stored templates and database values, then
 * sends it to a network printer, a shared or file path, or a database print queue. Public entry
 * points fill a CodigoBarra and pass it to EnviarDispositivo, which loads the label, variables,
 * item variables and images (CarregaDadosImpressao), picks the device and calls ImprimeEtiqueta.
 * The device routine sends images first and then the text that TrocaParametro builds by replacing
 * bracketed placeholders. After the main label, a pallet card and any chained additional label are
 * printed the same way. Two static hashtables are shared by every instance: one records images
 * already sent per device, the other caches whether a queue is served by the database.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Core.Domain.Service;
using System.Linq;
using System.Text;
using JALBEREX.Core.Enum;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Data;

namespace JALBEREX.Core.Domain.Business
{
    public class ImpressaoBusiness : IImpressaoBusiness
    {
        /// <summary>
        /// Filled on first use of EtiquetaBusiness from DependencyContainer, so building this class
        /// does not need the container ready.
        /// </summary>
        private IEtiquetaBusiness _etiquetaBL = null;
        /// <summary>
        /// One parser per instance; its Text is overwritten on each barcode check, so its IsPalete
        /// and IsCaixa flags describe only the last barcode set.
        /// </summary>
        private BarCodeParser _barCodeParser = null;
        /// <summary>
        /// Maps a device name (Dispositivo.Nome) to a List&lt;int&gt; of image codes already sent
        /// to it. It is used only when ControleImagensDB is false and lasts for the life of the
        /// process.
        /// </summary>
        public static Hashtable ImagensEnviadas { get; set; } = new Hashtable();
        /// <summary>
        /// Maps a queue name to the boolean from VerificarExisteAllDirectories, so each queue is
        /// checked against the database once per process.
        /// </summary>
        public static Hashtable AllDirectories { get; set; } = new Hashtable();



        private IEtiquetaBusiness EtiquetaBusiness
        {
            get
            {
                if (_etiquetaBL == null)
                {
                    _etiquetaBL = DependencyContainer.Get<IEtiquetaBusiness>();
                }
                return _etiquetaBL;
            }
        }

        public BarCodeParser BarCodeParser
        {
            get
            {
                if (_barCodeParser == null)
                {
                    _barCodeParser = new BarCodeParser();
                }
                return _barCodeParser;
            }
        }

        /// <summary>
        /// Read from the logged branch's profile on every access. When true, sent images are
        /// tracked in the database and image downloads get the "E:" prefix; otherwise the static
        /// ImagensEnviadas table tracks them.
        /// </summary>
        public bool ControleImagensDB
        {
            get
            {
                return (JALBEREXContext.Perfil.FilialLogada.IdControleImagensDB == 1);
            }
        }

        /// <summary>
        /// Any code other than "C" or "D", including null or an empty string, falls to left
        /// alignment.
        /// </summary>
        private AlinhamentoEnum ConvertAlinhamento(string converter)
        {
            switch (converter)
            {
                case "C":
                    return AlinhamentoEnum.Centro;
                case "D":
                    return AlinhamentoEnum.Direita;
                case "E":
                    return AlinhamentoEnum.Esquerda;
                default:
                    return AlinhamentoEnum.Esquerda;
            }
        }

        /// <summary>
        /// Leaves an even-length value as it is. For an odd length it inserts "&gt;6" before the
        /// last character, so "12345" becomes "1234&gt;65".
        /// </summary>
        private string ZplCB(object valor)
        {
            string retorno = Convert.ToString(valor);
            if (retorno.Length % 2 != 0)
            {
                retorno = retorno.Insert(retorno.Length - 1, ">6");
            }
            return retorno;
        }

        /// <summary>
        /// Returns the finished label text for an Impressao; all placeholder work happens in
        /// TrocaParametro.
        /// </summary>
        private string BuscaZPL(Impressao etiqueta)
        {
            return TrocaParametro(etiqueta);
        }

        /// <summary>
        /// Walks the template line by line and replaces each bracketed placeholder. An image code
        /// is tried first, then an item variable, then a label parameter, and the first hit wins.
        /// Placeholders that match nothing stay in the text unchanged.
        /// </summary>
        private string TrocaParametro(Impressao etiqueta)
        {
            string parametroTroca = string.Empty;
            StringBuilder sbRetorno = new StringBuilder();
            // Each line is handled on its own, so a placeholder cannot span a line break.
            foreach (string parametro in Regex.Split(etiqueta.Parametros, "\n"))
            {
                // Matches a run that starts with "[" or an uppercase letter, continues with word
                // characters or braces, and ends with "]". "[NM_ITEM]" and "[DESC_{TIPO}]" both
                // match.
                var matchParametro = Regex.Match(parametro, @"([[A-Z])({|}|\w)+]");
                parametroTroca = parametro;
                if (matchParametro.Success)
                {
                    while (matchParametro.Success)
                    {
                        string parametroValidacao = matchParametro.Value;

                        // Handles a nested variable inside a placeholder. With "[DESC_{TIPO}]" and
                        // a parameter TIPO whose Conteudo is "A", the placeholder is read as
                        // "[DESC_A]" and looked up as DESC_A.
                        var matchVariavel = Regex.Match(parametroValidacao, @"({[A-Z])\w+}");
                        if (matchVariavel.Success)
                        {
                            string variavelDinamica = Regex.Replace(matchVariavel.Value, "[^0-9a-zA-Z_]+", "");
                            var variavelParametros = etiqueta.ListaParametros.Where(w => w.Variavel == variavelDinamica).FirstOrDefault();
                            if (variavelParametros != null)
                            {
                                parametroValidacao = parametroValidacao.Replace(matchVariavel.Value, variavelParametros.Conteudo);
                            }
                        }

                        // Strips every character except letters, digits and underscore, so
                        // "[NM_ITEM]" is looked up as NM_ITEM.
                        string variavel = Regex.Replace(parametroValidacao, "[^0-9a-zA-Z_]+", "");


                        var imagem = etiqueta.ListaImagem.Where(w => w.DsVariavelImpressao == variavel).FirstOrDefault();
                        if (imagem != null)
                        {
                            // String.Replace swaps every copy of this placeholder in the line, not
                            // only the current match.
                            parametroTroca = parametroTroca.Replace(matchParametro.Value, imagem.CdImagemPadLeft);
                        }
                        else
                        {
                            var varItem = etiqueta.ListaVariavelItem.Where(w => w.DsVariavelImpressao == variavel).FirstOrDefault();
                            if (varItem != null)
                            {
                                parametroTroca = parametroTroca.Replace(matchParametro.Value, varItem.Conteudo);
                            }
                            else
                            {
                                var parametroEtiqueta = etiqueta.ListaParametros.Where(w => w.Variavel == variavel).FirstOrDefault();
                                if (parametroEtiqueta != null)
                                {
                                    parametroTroca = parametroTroca.Replace(matchParametro.Value, parametroEtiqueta.Conteudo);
                                    // Pads the whole rebuilt line, not only the value just
                                    // inserted, to the parameter's Tamanho and Alinhamento.
                                    parametroTroca = AlinhaCampo(parametroTroca, parametroEtiqueta.Tamanho, parametroEtiqueta.Alinhamento);
                                }
                            }
                        }
                        // NextMatch continues over the original line, so text that a replacement
                        // inserts is never scanned again for placeholders.
                        matchParametro = matchParametro.NextMatch();
                    }
                }
                // AppendLine adds Environment.NewLine after every line, including the last one.
                sbRetorno.AppendLine(parametroTroca);
            }
            sbRetorno.ToString().TrimEnd(new char[] { });
            return sbRetorno.ToString();
        }

        /// <summary>
        /// Swaps each character found in origens for the character at the same index in destino.
        /// Both arrays must stay the same length and in matching order. The string is replaced
        /// through the ref argument.
        /// </summary>
        private void SubstituiCaracteresEspeciais(ref string texto)
        {
            //Códigos para substituição códigos da ABNT para caracteres alfanuméricos extendido primeiro de CP850
            char[] origens = new char[] { 'Á', 'á', 'Ã', 'ã', 'À', 'à', 'Ä', 'ä', 'É', 'é', 'Í', 'í', 'Ó', 'ó', 'Ö', 'ö', 'Õ', 'õ', 'Ú', 'ú', 'Ü', 'ü', 'Ç', 'ç', 'º' };
            char[] destino = new char[] { (char)181, (char)160, (char)199, (char)198, (char)183, (char)133, (char)142, (char)132, (char)144, (char)130, (char)214, (char)161, (char)224, (char)162, (char)153, (char)148, (char)229, (char)228, (char)233, (char)163, (char)154, (char)129, (char)128, (char)135, (char)167 };
            int intTexto = texto.Length;
            int intOrigens = origens.Length;
            char[] charTexto = texto.ToCharArray();

            for (int i = 0; i < intTexto; i++)
            {
                for (int j = 0; j < intOrigens; j++)
                {
                    if (charTexto[i] == origens[j])
                    {
                        charTexto[i] = destino[j];
                    }
                }
            }
            texto = new string(charTexto);
        }

        /// <summary>
        /// Takes Tamanho characters starting at the 1-based Inicio and trims them. With "ABCDEFG",
        /// Inicio 3 and Tamanho 4 the result is "CDEF". A shorter message is padded with spaces
        /// first, so "AB" gives "". Tamanho 0 returns the whole message trimmed. Inicio must be at
        /// least 1, or Substring throws.
        /// </summary>
        private string CortaMensagem(string msg, ParametrosEtiqueta linha)
        {
            String strMensagemAlinhada = msg;

            if (linha.Tamanho != 0)
            {
                strMensagemAlinhada = msg.PadRight(linha.Inicio - 1 + linha.Tamanho).Substring(linha.Inicio - 1, linha.Tamanho);
            }

            return strMensagemAlinhada.Trim();
        }

        /// <summary>
        /// Pads to tamanho. For Esquerda, "AB" with 5 becomes "AB   "; for Direita it becomes "
        /// AB". Centro pads only on the left by half the free space: "AB" with 6 gives 4 free
        /// spaces, so it becomes "  AB". Values already longer than tamanho are returned unchanged.
        /// </summary>
        private string AlinhaCampo(string campo, byte tamanho, Core.Domain.Enum.AlinhamentoEnum alinhamento)
        {
            string retorno = campo;
            switch (alinhamento)
            {
                case AlinhamentoEnum.Esquerda:
                    retorno = retorno.PadRight(tamanho);
                    break;
                case AlinhamentoEnum.Centro:
                    int espaco = tamanho - retorno.Trim().Length;
                    retorno = retorno.PadLeft((espaco / 2) + retorno.Length);
                    break;
                case AlinhamentoEnum.Direita:
                    retorno = retorno.PadLeft(tamanho);
                    break;
            }
            return retorno;
        }



        /// <summary>
        /// Sends the images one after another and in list order. An exception stops the rest.
        /// </summary>
        private async Task EnviaImagens(List<ImagensEtiqueta> listaImagem, string dispositivo, Stream stmOut, string fila = null)
        {
            foreach (ImagensEtiqueta imagem in listaImagem)
            {
                await EnviaImagem(imagem, dispositivo, stmOut, fila);
            }
        }

        /// <summary>
        /// With a null stream, the image goes to the database print queue fila.
        /// Otherwise it is written straight to the open printer stream.
        /// </summary>
        private async Task EnviaImagem(ImagensEtiqueta imagem, string dispositivo, Stream stmOut, string fila)
        {
            List<int> imagens = null;
            bool enviar;
            // In database mode the IdImagemEnviada flag that came with the image list decides. In
            // memory mode the device's list in ImagensEnviadas decides, and a list is created the
            // first time a device is seen.
            if (ControleImagensDB)
            {
                enviar = (imagem.IdImagemEnviada == 0);
            }
            else
            {
                imagens = (List<int>)ImagensEnviadas[dispositivo];
                if (imagens == null)
                {
                    ImagensEnviadas.Add(dispositivo, imagens = new List<int>());
                }
                enviar = (imagens.Contains(imagem.CdImagem) == false);
            }
            if (enviar)
            {
                // A null stream means the shared database queue path, where the image text is
                // queued for fila.
                if (stmOut == null)
                {
                    await EtiquetaBusiness.ImprimirCompartilhadaViaBanco(imagem.ArquivoImagem, fila);
                }
                else
                {
                    var bytesImagem = GetBytes(imagem.ArquivoImagem);
                    stmOut.Write(bytesImagem, 0, bytesImagem.Length);
                    stmOut.Flush();
                }
                // The image is marked as sent only after the write or queue call has returned, so
                // if that call throws it stays unmarked and is tried again on the next print.
                if (ControleImagensDB)
                {
                    await EtiquetaBusiness.InserirImagemEnviada(imagem.CdImagem, dispositivo);
                }
                else
                {
                    imagens.Add(imagem.CdImagem);
                    ImagensEnviadas[dispositivo] = imagens;
                }
            }
        }

        /// <summary>
        /// Checks that both arguments are present, then picks the transport from the device type.
        /// </summary>
        private async Task ImprimeEtiqueta(Impressao impressao, Dispositivo dispositvo)
        {
            if (dispositvo == null)
            {
                throw new JALBEREXException("Nenhum dispositivo de impressão foi informado.");
            }
            if (impressao == null)
            {
                throw new JALBEREXException("Nenhuma impressão foi informada.");
            }
            // Types with no case here, such as BalancaIP_Continua and Impressora_Local, return
            // without sending anything.
            switch (dispositvo.Tipo)
            {
                case TipoDispositivoEnum.ImpressoraIP_ZPL:
                    await ImprimeDispositivoIP(impressao, dispositvo);
                    break;
                case TipoDispositivoEnum.Impressora_Compartilhada:
                    await ImprimeDispositivoCompartilhado(impressao, dispositvo);
                    break;
                case TipoDispositivoEnum.BalancaIP_Continua:
                    break;
            }
        }

        /// <summary>
        /// The database queue is used only when the queue is registered for it and the call does
        /// not come through the API. Otherwise the CIFS path is used. Images are keyed by
        /// dispositivo.Nome; they and the ZPL go to the queue dispositivo.Configuracao.
        /// </summary>
        private async Task ImprimeDispositivoCompartilhado(Impressao impressao, Dispositivo dispositivo)
        {
            // Stays null on the database path, so the finally block only disconnects a CIFS
            // connection that was actually created.
            DispositivoCifsBL dispCIFS = null;
            try
            {
                if (await VerificarImpressaoViaBanco(dispositivo.Configuracao) && (!JALBEREXContext.Api))
                {
                    await EnviaImagens(impressao.ListaImagem, dispositivo.Nome, null, dispositivo.Configuracao);
                    string zpl = BuscaZPL(impressao);
                    await EtiquetaBusiness.ImprimirCompartilhadaViaBanco(zpl, dispositivo.Configuracao);
                }
                else
                {
                    // Conectar must run before EnviaImagens, because the images are written to
                    // dispCIFS.StreamOut. Next the label text is buffered with EnviaDados, and
                    // EnviarArquivo sends it.
                    dispCIFS = new DispositivoCifsBL(dispositivo.Configuracao);
                    dispCIFS.Conectar();
                    await EnviaImagens(impressao.ListaImagem, dispositivo.Nome, dispCIFS.StreamOut);
                    var bytesZpl = GetBytes(BuscaZPL(impressao));
                    dispCIFS.EnviaDados(bytesZpl);
                    await dispCIFS.EnviarArquivo();
                }
            }
            finally
            {
                dispCIFS?.Desconectar();
            }
        }

        /// <summary>
        /// Opens a socket-style connection to IP and Porta, writes any unsent images to its stream,
        /// then sends the encoded label text. Disconnect runs in finally even if a write throws.
        /// </summary>
        private async Task ImprimeDispositivoIP(Impressao impressao, Dispositivo dispositivo)
        {
            DispositivoIpBL dispIP = null;
            try
            {
                dispIP = new DispositivoIpBL(dispositivo.IP, dispositivo.Porta);
                dispIP.Conectar();
                await EnviaImagens(impressao.ListaImagem, dispositivo.Nome, dispIP.StreamOut);
                var bytesZpl = GetBytes(BuscaZPL(impressao));
                dispIP.EnviaDados(bytesZpl);
            }
            finally
            {
                dispIP?.Desconectar();
            }
        }

        /// <summary>
        /// Only the first lookup for a queue name reaches the database. Later calls reuse the
        /// cached result, so a change in the queue's registration is not seen until the process
        /// restarts.
        /// </summary>
        private async Task<bool> VerificarImpressaoViaBanco(string fila)
        {
            object existe = AllDirectories[fila];
            if (existe == null)
            {
                existe = await EtiquetaBusiness.VerificarExisteAllDirectories(fila);
                AllDirectories.Add(fila, Convert.ToBoolean(existe));
            }
            return Convert.ToBoolean(existe);
        }

        /// <summary>
        /// Encodes with the encoding set in the application configuration, used for both image data
        /// and label text.
        /// </summary>
        private byte[] GetBytes(string msg)
        {
            return JALBEREXContext.Configuration.EncodingDefault.GetBytes(msg);
        }

        /// <summary>
        /// Parses a printer connection string. "HOST:x:9100" gives an IP printer at x on port 9100.
        /// Strings starting with "\\", "LPT" or "C:\" are used as a shared path. "PORTA:x" gives a
        /// shared queue x. Anything else is treated as a local printer. Prefixes are checked
        /// without regard to case.
        /// </summary>
        private Dispositivo GetDispositivo(string conexao)
        {
            if (string.IsNullOrEmpty(conexao))
            {
                throw new JALBEREXException("Configuração de conexão com impressora não encontrada.");
            }
            var retorno = new Dispositivo();
            conexao = conexao.Trim();
            try
            {
                if (conexao.ToUpper().StartsWith("HOST:"))
                {
                    // A missing or non-numeric port makes the indexer or Int32.Parse throw, and
                    // the catch below turns that into a JALBEREXException.
                    var conf = conexao.Split(':');
                    retorno.IP = conf[1];
                    retorno.Porta = Int32.Parse(conf[2]);
                    retorno.Tipo = TipoDispositivoEnum.ImpressoraIP_ZPL;
                }
                else if (conexao.StartsWith(@"\\") || conexao.ToUpper().StartsWith("LPT") || conexao.ToUpper().StartsWith("C:\\"))
                {
                    retorno.Configuracao = conexao;
                    retorno.Tipo = TipoDispositivoEnum.Impressora_Compartilhada;
                }
                else if (conexao.ToUpper().StartsWith("PORTA:"))
                {
                    // Only the text up to the next colon after "PORTA:" is kept as the queue name.
                    var conf = conexao.Split(':');
                    retorno.Configuracao = conf[1];
                    retorno.Tipo = TipoDispositivoEnum.Impressora_Compartilhada;
                }
                else
                {
                    retorno.Configuracao = conexao;
                    retorno.Tipo = TipoDispositivoEnum.Impressora_Local;
                }
            }
            catch
            {
                throw new JALBEREXException("A configuração de conexão com a impressora está incorreta: " + conexao.ToUpper());
            }
            // The trimmed connection string becomes the device name. It keys ImagensEnviadas and
            // is passed when images are listed.
            retorno.Nome = conexao;
            return retorno;
        }

        /// <summary>
        /// An IP with a positive port becomes a "HOST:" string. An IP without a port is passed raw,
        /// and unless it starts with one of the shared prefixes it is classed as a local printer.
        /// Without an IP, the stored connection string is used, and a null one becomes empty and
        /// makes GetDispositivo throw.
        /// </summary>
        private Dispositivo GetDispositivo(Equipamento equipamento)
        {
            string conexao;
            if (!string.IsNullOrEmpty(equipamento.DsEnderecoIP) && equipamento.NrPorta > 0)
            {
                conexao = string.Format("HOST:{0}:{1}", equipamento.DsEnderecoIP, equipamento.NrPorta);
            }
            else if (!string.IsNullOrEmpty(equipamento.DsEnderecoIP) && equipamento.NrPorta <= 0)
            {
                conexao = equipamento.DsEnderecoIP;
            }
            else
            {
                conexao = equipamento.DsStringConexao != null ? equipamento.DsStringConexao : string.Empty;
            }
            return GetDispositivo(conexao);
        }

        /// <summary>
        /// Loads the pallet card values for a barcode, optionally filtered by inventory, and throws
        /// if the first table is missing or empty.
        /// </summary>
        private async Task<Dictionary<string, string>> BuscaParametrosEtiquetaCartaoPalete(string cdBarra, int? cdInventario)
        {
            var dsParamentros = await EtiquetaBusiness.ConsultaParametrosEtiquetaPalete(cdBarra, cdInventario);
            if (dsParamentros.Tables.Count == 0 || dsParamentros.Tables[0].Rows.Count == 0)
            {
                throw new JALBEREXException("Erro ao imprimir cartão palete:" + Environment.NewLine + "Informações não encontradas.");
            }

            return ConvertDataSetToDictionary(dsParamentros);
        }

        /// <summary>
        /// An empty barcode or "0" means a volume lookup by item, dates, shift and pallet. In that
        /// case item, dtProducao, dtInicioValidade and turno must all have values, or .Value
        /// throws. Otherwise the barcode must parse as a pallet or a box, and that choice selects
        /// the query.
        /// </summary>
        private async Task<Dictionary<string, string>> BuscaParametrosEtiqueta(int empresa, int filial, string cdBarra, int? item, DateTime? dtProducao, DateTime? dtInicioValidade, int? turno, string palete, int? cdInventario)
        {
            System.Data.DataSet dsParamentros;
            if (string.IsNullOrEmpty(cdBarra) || cdBarra == "0")
            {
                dsParamentros = await EtiquetaBusiness.ConsultaParametrosEtiquetaVolume(empresa, filial, item.Value, dtProducao.Value, dtInicioValidade.Value, turno.Value, palete);
            }
            else
            {
                BarCodeParser.Text = cdBarra;
                if ((!BarCodeParser.IsPalete) && (!BarCodeParser.IsCaixa))
                {
                    throw new JALBEREXException("Código de barras inválido.");
                }

                if (BarCodeParser.IsPalete)
                {
                    dsParamentros = await EtiquetaBusiness.ConsultaParametrosEtiquetaPalete(cdBarra, cdInventario);
                }
                else
                {
                    dsParamentros = await EtiquetaBusiness.ConsultaParametrosEtiquetaCaixa(cdBarra);
                }
            }
            // Only the first table is checked for rows; other tables are passed through as they
            // are.
            if (dsParamentros.Tables.Count == 0 || dsParamentros.Tables[0].Rows.Count == 0)
            {
                throw new JALBEREXException("Erro ao imprimir:" + Environment.NewLine + "Informações não encontradas.");
            }

            return ConvertDataSetToDictionary(dsParamentros);
        }

        /// <summary>
        /// Loads values for primary and EAN labels from the item, dates, lot, shift and quantity,
        /// and throws when nothing is found.
        /// </summary>
        private async Task<Dictionary<string, string>> BuscaParametrosEtiquetaItem(int empresa, int filial, int item, DateTime dtProducao, DateTime dtInicioValidade, DateTime dtValidade, string lote, int turno, int quantidade)
        {
            var dsParamentros = await EtiquetaBusiness.ConsultaParametrosEtiquetaItem(empresa, filial, item, dtProducao, dtInicioValidade, dtValidade, lote, turno, quantidade);
            if (dsParamentros.Tables.Count == 0 || dsParamentros.Tables[0].Rows.Count == 0)
            {
                throw new JALBEREXException("Erro ao imprimir:" + Environment.NewLine + "Informações não encontradas.");
            }
            return ConvertDataSetToDictionary(dsParamentros);
        }

        /// <summary>
        /// Flattens every table into one dictionary keyed by column name. A table whose name
        /// contains "ParametrosNumerados" adds every row, with a two-digit row suffix: a column
        /// NR_LOTE over two rows gives NR_LOTE_01 and NR_LOTE_02. Other tables add only their first
        /// row, and they throw if they have no rows. A column name repeated across tables makes
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> ConvertDataSetToDictionary(DataSet ds)
        {
            Dictionary<string, string> dicionario = new Dictionary<string, string>();

            foreach (DataTable dt in ds.Tables)
            {
                if (dt.TableName.Contains("ParametrosNumerados"))
                {
                    for (int x = 0; x < dt.Rows.Count; x++)
                    {
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            dicionario.Add(dt.Columns[i].ColumnName + "_" + (x + 1).ToString("00"), dt.Rows[x][i]?.ToString());
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        dicionario.Add(dt.Columns[i].ColumnName, dt.Rows[0][i]?.ToString());
                    }
                }
            }

            return dicionario;
        }

        /// <summary>
        /// Builds one dictionary from a single row's columns; transformation labels use it to get
        /// one set of values per row.
        /// </summary>
        private Dictionary<string, string> ConvertDataRowToDictionary(DataRow row)
        {
            Dictionary<string, string> dicionario = new Dictionary<string, string>();

            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                dicionario.Add(row.Table.Columns[i].ColumnName, row[i]?.ToString());
            }

            return dicionario;
        }


        private async Task<List<ImagensEtiqueta>> ListarImagemEtiqueta(int etiqueta, int item, string conexao)
        {
            var lImagem = await EtiquetaBusiness.ListarImagemEtiqueta(etiqueta, item, conexao);
            ConfigurarArquivoImagem(lImagem);
            return lImagem;
        }

        /// <summary>
        /// The "E:" rewrite must come before the code replacement, because after that step the
        /// "[CD_IMAGEM]" marker no longer exists. The trailing newline keeps each image download on
        /// its own line ahead of the label text.
        /// </summary>
        private void ConfigurarArquivoImagem(List<ImagensEtiqueta> lista)
        {
            foreach (var i in lista)
            {
                if (ControleImagensDB)
                {
                    i.ArquivoImagem = i.ArquivoImagem.Replace("~DG[CD_IMAGEM]", "~DGE:[CD_IMAGEM]");
                }

                i.ArquivoImagem = i.ArquivoImagem.Replace("[CD_IMAGEM]", i.CdImagemPadLeft);
                i.ArquivoImagem += "\n";
            }
        }

        /// <summary>
        /// Only variables of type "A" whose print name matches a key, with case counting, take the
        /// value, and only the first such match. Keys with no matching variable are ignored.
        /// </summary>
        private void ConfigurarValorVariaveis(List<EtiquetaVariavel> lista, Dictionary<string, string> dic)
        {
            foreach (KeyValuePair<string, string> kvp in dic)
            {
                var variavel = lista.Where(x => x.IdTipoVariavel == "A" && x.DsVariavelImpressao == kvp.Key).FirstOrDefault();
                if (variavel != null)
                {
                    variavel.DsValorImpressao = kvp.Value;
                }
            }
        }

        private List<ParametrosEtiqueta> GerarListaParametros(List<EtiquetaVariavel> lista)
        {
            var lParametrosEtiqueta = new List<ParametrosEtiqueta>();
            foreach (var a in lista)
            {
                // Conteudo copies DsValorImpressao, so ConfigurarValorVariaveis must already have
                // run. byte.Parse throws OverflowException for a size below 0 or above 255.
                lParametrosEtiqueta.Add(new ParametrosEtiqueta
                {
                    Alinhamento = ConvertAlinhamento(a.DsAlinhamento),
                    CdEtiqueta = a.CdEtiqueta,
                    Variavel = a.DsVariavelImpressao,
                    Conteudo = a.DsValorImpressao,
                    Inicio = a.QtPosicaoInicio,
                    Tamanho = byte.Parse(a.QtTamanho.ToString()),
                    Item = a.CdVariavelImpressao
                });
            }
            return lParametrosEtiqueta;
        }

        /// <summary>
        /// Type 0 means the type is taken from the barcode: 1 for a pallet, 2 for a box. The first
        /// label the listing returns is used. Only a non-zero type with validarEtiqueta false can
        /// return null instead of throwing when no label exists.
        /// </summary>
        private async Task<Etiqueta> ConsultarEtiqueta(int empresa, int filial, int plataforma, int item, string cdBarra, int cdTipoEtiqueta, bool validarEtiqueta)
        {
            Etiqueta etiqueta;
            if (cdTipoEtiqueta == 0)
            {
                BarCodeParser.Text = cdBarra;
                if ((!BarCodeParser.IsPalete) && (!BarCodeParser.IsCaixa))
                {
                    throw new JALBEREXException("Erro ao imprimir:" + Environment.NewLine + "Código de barras inválido.");
                }
                cdTipoEtiqueta = BarCodeParser.IsPalete ? 1 : 2;
                var etis = await EtiquetaBusiness.Listar(empresa, filial, plataforma, item, cdTipoEtiqueta, true);
                if (etis.Count == 0)
                {
                    throw new JALBEREXException("Erro ao imprimir:" + Environment.NewLine + "Etiqueta não encontrada.");
                }
                etiqueta = etis[0];
            }
            else
            {
                var etis = await EtiquetaBusiness.Listar(empresa, filial, plataforma, item, cdTipoEtiqueta, true);
                if (etis.Count == 0)
                {
                    if (validarEtiqueta)
                    {
                        throw new JALBEREXException("Erro ao imprimir:" + Environment.NewLine + "Etiqueta não encontrada.");
                    }
                    else
                    {
                        return null;
                    }
                }
                etiqueta = etis[0];
            }

            etiqueta.ListaVariaveis = await ConsultarVariaveisEtiqueta(etiqueta.Codigo);

            return etiqueta;
        }

        private async Task<List<EtiquetaVariavel>> ConsultarVariaveisEtiqueta(int codigo)
        {
            return await EtiquetaBusiness.ListarVariavel(codigo, true);
        }

        /// <summary>
        /// Looks up one label by its code, with the type left as 0, and throws if it is not found.
        /// Its variables are loaded as well.
        /// </summary>
        private async Task<Etiqueta> ConsultarEtiqueta(int cdEmpresa, int cdFilial, int cdPlataforma, int cdItem, int cdEtiqueta)
        {
            var etis = await EtiquetaBusiness.Listar(cdEmpresa, cdFilial, cdPlataforma, cdItem, 0, true, true, cdEtiqueta);
            if (etis.Count == 0)
            {
                throw new JALBEREXException("Erro ao imprimir:" + Environment.NewLine + "Etiqueta não encontrada.");
            }

            var etiqueta = etis[0];
            etiqueta.ListaVariaveis = await ConsultarVariaveisEtiqueta(etiqueta.Codigo);

            return etiqueta;
        }

        /// <summary>
        /// Asks for the type 7 label without validation, so a missing card label simply ends the
        /// method. Only the parameter list is filled; item variables and images are not loaded for
        /// the card.
        /// </summary>
        private async Task CarregaDadosImpressaoCartaoPalete(CodigoBarra cb, Dispositivo dispositivo, int? cdInventario)
        {
            cb.Etiqueta = await ConsultarEtiqueta(cb.CdEmpresa, cb.CdFilial, cb.CdPlataforma.Value, cb.CdItem, cb.CdBarraVolume, 7, false);

            if (cb.Etiqueta == null)
            {
                return;
            }

            var dic = await BuscaParametrosEtiquetaCartaoPalete(cb.CdBarraVolume, cdInventario);
            if (dic.Count == 0)
            {
                return;
            }

            ConfigurarValorVariaveis(cb.Etiqueta.ListaVariaveis, dic);

            cb.Etiqueta.Impressao = new Impressao
            {
                CdEtiqueta = cb.Etiqueta.Codigo,
                NmEtiqueta = cb.Etiqueta.Descricao,
                Parametros = cb.Etiqueta.DsCorpoEtiqueta,
                CdItem = cb.CdItem
            };

            cb.Etiqueta.Impressao.ListaParametros = GerarListaParametros(cb.Etiqueta.ListaVariaveis);
        }

        /// <summary>
        /// Chooses where the values come from by label type. Primary and EAN labels use the item
        /// query, transformation labels use the row passed in, and every other type uses the
        /// barcode or volume query. If a label object is already set, its type replaces
        /// cb.TipoEtiqueta first.
        /// </summary>
        private async Task CarregaDadosImpressao(CodigoBarra cb, Dispositivo dispositivo, int? cdInventario, Dictionary<string, string> paramEtiqueta)
        {
            if (cb.Etiqueta != null)
            {
                cb.TipoEtiqueta = cb.Etiqueta.TipoEtiqueta;
            }
            Dictionary<string, string> dic;
            if (((cb.TipoEtiqueta == JALBEREX.Core.Enum.TipoEtiquetaEnum.Primaria) || (cb.TipoEtiqueta == JALBEREX.Core.Enum.TipoEtiquetaEnum.EAN)))
            {
                dic = await BuscaParametrosEtiquetaItem(cb.CdEmpresa, cb.CdFilial, cb.CdItem, cb.DtProducao, cb.DtInicioValidade, cb.DtValidade, cb.NrLoteInterno, cb.CdTurno, cb.QuantidadeImpressao);
            }
            else if (cb.TipoEtiqueta == TipoEtiquetaEnum.Transformacao)
            {
                dic = paramEtiqueta;
            }
            else
            {
                dic = await BuscaParametrosEtiqueta(cb.CdEmpresa, cb.CdFilial, cb.CdBarraVolume, cb.CdItem, cb.DtProducao, cb.DtInicioValidade, cb.CdTurno, cb.CdBarraPalete, cdInventario);
            }

            // Every value source must supply CD_EMPRESA, CD_FILIAL and CD_ITEM as integers; a
            // missing key or non-numeric text throws. These values replace the zero placeholders
            // that the public entry points set.
            cb.CdEmpresa = int.Parse(dic["CD_EMPRESA"]);
            cb.CdFilial = int.Parse(dic["CD_FILIAL"]);
            cb.CdItem = int.Parse(dic["CD_ITEM"]);

            // When no label was given, it is found from the barcode using cb.CdTipoEtiqueta with
            // validation on, so a missing label throws. CdPlataforma must have a value here.
            if (cb.Etiqueta == null)
            {
                cb.Etiqueta = await ConsultarEtiqueta(cb.CdEmpresa, cb.CdFilial, cb.CdPlataforma.Value, cb.CdItem, cb.CdBarraVolume, cb.CdTipoEtiqueta, true);
            }
            // A connection passed by the caller is written onto the label object itself, so it
            // also decides the device for any additional label printed with the same CodigoBarra.
            if (!string.IsNullOrEmpty(cb.DsConexaoImpressora))
            {
                cb.Etiqueta.DsStringConexao = cb.DsConexaoImpressora;
            }

            ConfigurarValorVariaveis(cb.Etiqueta.ListaVariaveis, dic);

            cb.Etiqueta.Impressao = new Impressao
            {
                CdEtiqueta = cb.Etiqueta.Codigo,
                NmEtiqueta = cb.Etiqueta.Descricao,
                Parametros = cb.Etiqueta.DsCorpoEtiqueta,
                CdItem = cb.CdItem,
                CdTipoEtiqueta = cb.Etiqueta.CdTipoEtiqueta
            };
            cb.Etiqueta.Impressao.ListaVariavelItem = await EtiquetaBusiness.ListarVariaveisItem(cb.Etiqueta.Codigo, cb.Etiqueta.Impressao.CdItem);
            // The image list is requested with the explicit device name, or the label's connection
            // string when no device was given.
            cb.Etiqueta.Impressao.ListaImagem = await ListarImagemEtiqueta(cb.Etiqueta.Codigo, cb.Etiqueta.Impressao.CdItem, dispositivo != null ? dispositivo.Nome : cb.Etiqueta.DsStringConexao);
            cb.Etiqueta.Impressao.ListaParametros = GerarListaParametros(cb.Etiqueta.ListaVariaveis);

        }

        private async Task EnviarDispositivo(CodigoBarra cb, Dispositivo dispositivo)
        {
            await EnviarDispositivo(cb, dispositivo, null, null);
        }

        /// <summary>
        /// The order matters: data is loaded, the device is taken from the argument or from the
        /// label's connection string, the main label is printed, then a pallet card for pallet
        /// labels, then any additional label.
        /// </summary>
        private async Task EnviarDispositivo(CodigoBarra cb, Dispositivo dispositivo, int? cdInventario, Dictionary<string, string> paramEtiqueta)
        {
            await CarregaDadosImpressao(cb, dispositivo, cdInventario, paramEtiqueta);
            var d = (dispositivo != null ? dispositivo : GetDispositivo(cb.Etiqueta.DsStringConexao));
            await ImprimeEtiqueta(cb.Etiqueta.Impressao, d);
            await ImprimirEtiquetaCartaoPalete(cb, dispositivo, cdInventario);
            await ImprimirEtiquetaAdicional(cb);
        }

        private async Task ImprimirEtiquetaCartaoPalete(CodigoBarra cb, Dispositivo dispositivo, int? cdInventario)
        {
            // Any exception while building or printing the pallet card is caught and dropped, so
            // the additional label step still runs afterwards.
            try
            {
                if (cb.Etiqueta.TipoEtiqueta == JALBEREX.Core.Enum.TipoEtiquetaEnum.Palete)
                {
                    var cartaoPalete = new CodigoBarra
                    {
                        CdEmpresa = cb.CdEmpresa,
                        CdFilial = cb.CdFilial,
                        CdItem = cb.CdItem,
                        DtProducao = cb.DtProducao,
                        CdBarraVolume = cb.CdBarraVolume,
                        CdPlataforma = cb.CdPlataforma,
                        TipoEtiqueta = JALBEREX.Core.Enum.TipoEtiquetaEnum.CartaoPalete
                    };

                    await CarregaDadosImpressaoCartaoPalete(cartaoPalete, dispositivo, cdInventario);

                    // Nothing is printed when no card label is set up or no values came back.
                    if (cartaoPalete.Etiqueta?.Impressao != null)
                    {
                        var d = (dispositivo != null ? dispositivo : GetDispositivo(cartaoPalete.Etiqueta.DsStringConexao));
                        await ImprimeEtiqueta(cartaoPalete.Etiqueta.Impressao, d);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets cb.Etiqueta to the additional label, calls EnviarDispositivo again, then puts the
        /// main label back in cb.Etiqueta. That
        /// label can chain to its own additional label the same way. Its device comes from its own
        /// configuration.
        /// </summary>
        private async Task ImprimirEtiquetaAdicional(CodigoBarra cb)
        {
            try
            {
                if (cb.Etiqueta.CdEtiquetaAdicional.HasValue)
                {
                    if (cb.Etiqueta.CdEtiquetaAdicional.Value > 0)
                    {
                        // The additional label is stored on the main label object, so later prints
                        // that reuse the same Etiqueta query it only once.
                        if (cb.Etiqueta.EtiquetaAdicional == null)
                        {
                            cb.Etiqueta.EtiquetaAdicional = await ConsultarEtiqueta(cb.CdEmpresa, cb.CdFilial, cb.CdPlataforma.Value, cb.CdItem, cb.Etiqueta.CdEtiquetaAdicional.Value);
                        }

                        var etiquetaPrincipal = cb.Etiqueta;
                        cb.Etiqueta = cb.Etiqueta.EtiquetaAdicional;
                        await EnviarDispositivo(cb, null);
                        cb.Etiqueta = etiquetaPrincipal;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in the additional label, or in its own chained labels, reach the caller
                // with this prefix added to the message.
                throw new JALBEREXException("Erro ao imprimir etiqueta adicional:" + Environment.NewLine + ex.Message);
            }
        }



        /// <summary>
        /// Fills the print data and label text without sending anything. The label's variables are
        /// loaded only if they are missing. With no device, images are listed against the label's
        /// connection string.
        /// </summary>
        public async Task<Impressao> ObterImpressao(string cdBarra, Etiqueta etiqueta)
        {
            if (etiqueta.ListaVariaveis == null || etiqueta.ListaVariaveis.Count == 0)
            {
                etiqueta.ListaVariaveis = await ConsultarVariaveisEtiqueta(etiqueta.Codigo);
            }
            var cb = new CodigoBarra
            {
                CdEmpresa = 0,
                CdFilial = 0,
                CdItem = 0,
                DtProducao = DateTime.MinValue,
                CdBarraVolume = cdBarra,
                Etiqueta = etiqueta
            };
            await CarregaDadosImpressao(cb, null, null, null);
            cb.Etiqueta.Impressao.EtiquetaImpressao = BuscaZPL(cb.Etiqueta.Impressao);
            return cb.Etiqueta.Impressao;
        }

        /// <summary>
        /// Prints one label for a known item and date. A null Etiqueta makes the label be found
        /// through cb.CdTipoEtiqueta.
        /// </summary>
        public async Task ImprimirEtiqueta(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao, Etiqueta etiqueta, int cdPlataforma, string cdBarraPalete)
        {
            var cb = new CodigoBarra
            {
                CdEmpresa = cdEmpresa,
                CdFilial = cdFilial,
                CdItem = cdItem,
                DtProducao = dtProducao,
                Etiqueta = etiqueta,
                CdPlataforma = cdPlataforma,
                CdBarraPalete = cdBarraPalete
            };
            await EnviarDispositivo(cb, null);
        }

        /// <summary>
        /// Zero company, branch and item are placeholders; CarregaDadosImpressao replaces them from
        /// the values found for the barcode.
        /// </summary>
        public async Task ImprimirEtiqueta(string cdBarra, int cdPlataforma, Etiqueta etiqueta)
        {
            var cb = new CodigoBarra
            {
                CdEmpresa = 0,
                CdFilial = 0,
                CdItem = 0,
                DtProducao = DateTime.MinValue,
                CdBarraVolume = cdBarra,
                CdPlataforma = cdPlataforma,
                Etiqueta = etiqueta
            };
            await EnviarDispositivo(cb, null);
        }

        /// <summary>
        /// dsConexaoImpressora, when given, overrides the connection string of the label that is
        /// found.
        /// </summary>
        public async Task ImprimirEtiqueta(string cdBarra, int cdPlataforma, string dsConexaoImpressora = null)
        {
            var cb = new CodigoBarra
            {
                CdEmpresa = 0,
                CdFilial = 0,
                CdItem = 0,
                DtProducao = DateTime.MinValue,
                CdBarraVolume = cdBarra,
                CdPlataforma = cdPlataforma,
                DsConexaoImpressora = dsConexaoImpressora
            };
            await EnviarDispositivo(cb, null);
        }

        public async Task ImprimirEtiqueta(List<CodigoBarra> lstCodigoBarra)
        {
            // The typed null selects the Dispositivo overload; a bare null would be ambiguous with
            // the Equipamento overload.
            Dispositivo dispositivo = null;
            await ImprimirEtiqueta(lstCodigoBarra, dispositivo);
        }

        /// <summary>
        /// The equipment is resolved to one device, and every barcode in the list prints there.
        /// </summary>
        public async Task ImprimirEtiqueta(List<CodigoBarra> lstCodigoBarra, Equipamento equipamento)
        {
            var dispositivo = GetDispositivo(equipamento);
            await ImprimirEtiqueta(lstCodigoBarra, dispositivo);
        }

        /// <summary>
        /// Prints in list order. An exception stops the labels still waiting. A null device lets
        /// each label use its own connection string.
        /// </summary>
        public async Task ImprimirEtiqueta(List<CodigoBarra> lstCodigoBarra, Dispositivo dispositivo)
        {
            foreach (var cb in lstCodigoBarra)
            {
                await EnviarDispositivo(cb, dispositivo);
            }
        }

        public async Task ImprimirEtiquetaItem(CodigoBarra cb)
        {
            await EnviarDispositivo(cb, null);
        }

        public async Task ImprimirEtiquetaItem(CodigoBarra cb, Equipamento equipamento)
        {
            var dispositivo = GetDispositivo(equipamento);
            await EnviarDispositivo(cb, dispositivo);
        }

        /// <summary>
        /// The inventory code is passed through to the pallet value query and to the pallet card.
        /// </summary>
        public async Task ImprimirEtiquetaPaleteInventario(string cdBarra, int cdPlataforma, int cdInventario)
        {
            var cb = new CodigoBarra
            {
                CdEmpresa = 0,
                CdFilial = 0,
                CdItem = 0,
                DtProducao = DateTime.MinValue,
                CdBarraVolume = cdBarra,
                CdPlataforma = cdPlataforma
            };
            await EnviarDispositivo(cb, null, cdInventario, null);
        }

        /// <summary>
        /// Enderecamento is not a primary, EAN or transformation type, so values come from the
        /// barcode query.
        /// </summary>
        public async Task ImprimirEtiquetaEnderecoPalete(string cdBarra, int cdPlataforma)
        {
            var cb = new CodigoBarra
            {
                CdEmpresa = 0,
                CdFilial = 0,
                CdItem = 0,
                DtProducao = DateTime.MinValue,
                CdBarraVolume = cdBarra,
                CdPlataforma = cdPlataforma,
                TipoEtiqueta = TipoEtiquetaEnum.Enderecamento
            };
            await EnviarDispositivo(cb, null);
        }

        /// <summary>
        /// Prints one label for each row returned by the transformation query, reusing one
        /// CodigoBarra whose company, branch and item are overwritten from each row. The row is
        /// used only if the label's type, or the preset Transformacao when no label is given,
        /// selects it in CarregaDadosImpressao.
        /// </summary>
        public async Task ImprimirEtiquetaTransformacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivo, int cdPlataforma, Etiqueta etiqueta)
        {
            var cb = new CodigoBarra
            {
                CdEmpresa = cdEmpresa,
                CdFilial = cdFilial,
                CdItem = 0,
                DtProducao = DateTime.MinValue,
                CdBarraVolume = cdBarraPalete,
                Etiqueta = etiqueta,
                CdPlataforma = cdPlataforma,
                TipoEtiqueta = JALBEREX.Core.Enum.TipoEtiquetaEnum.Transformacao
            };

            var dsParamentros = await EtiquetaBusiness.ConsultaParametrosEtiquetaTransformacao(cdEmpresa, cdFilial, cdBarraPalete, cdMotivo);
            if (dsParamentros.Tables.Count == 0 || dsParamentros.Tables[0].Rows.Count == 0)
            {
                throw new JALBEREXException("Erro ao imprimir:" + Environment.NewLine + "Informações não encontradas.");
            }

            foreach (DataRow row in dsParamentros.Tables[0].Rows)
            {
                var paramEtiqueta = ConvertDataRowToDictionary(row);
                await EnviarDispositivo(cb, null, null, paramEtiqueta);
            }
        }

        /// <summary>
        /// Delegates the grouped pallet print entirely to the label business layer.
        /// </summary>
        public async Task ImprimirEtiquetaPaleteAgrupador(int cdEmpresa, int cdFilial, int qtEtiqueta, int cdPlataforma, string cdUsuario)
        {
            await EtiquetaBusiness.ImprimirEtiquetaPaleteAgrupador(cdEmpresa, cdFilial, qtEtiqueta, cdPlataforma, cdUsuario);
        }

        /// <summary>
        /// Prints QtImpressao copies for each lot. Each copy lists the platform's labels again and
        /// takes the first with type 19. Values come from the inspection, not from a query, and any
        /// exception is rethrown with an inspection prefix.
        /// </summary>
        public async Task ImprimirEtiquetaInspecao(InspecaoRecebimento inspecaoRecebimento, int cdPlataforma)
        {
            try
            {
                foreach (var item in inspecaoRecebimento.Lotes)
                {
                    for (int i = 0; i < item.QtImpressao; i++)
                    {

                        var etisInsp = await EtiquetaBusiness.Listar((int)inspecaoRecebimento.CdEmpresa, (int)inspecaoRecebimento.CdFilial, cdPlataforma , true);
                        var Etiqueta = etisInsp.Where(w => w.CdTipoEtiqueta == 19).FirstOrDefault();
                        if (Etiqueta == null)
                        {
                            throw new JALBEREXException("Nenhuma etiqueta configurada para Inspeção");
                        }

                        Etiqueta.ListaVariaveis = await ConsultarVariaveisEtiqueta(Etiqueta.Codigo);

                        System.Data.DataSet dsParametros = ConfiguraVariaveisInspecao(inspecaoRecebimento, item);

                        var dic = ConvertDataSetToDictionary(dsParametros);
                        ConfigurarValorVariaveis(Etiqueta.ListaVariaveis, dic);

                        // The device comes only from the label's connection string. No images or
                        // item variables are loaded for inspection labels.
                        var d = GetDispositivo(Etiqueta.DsStringConexao);
                        Etiqueta.Impressao = new Impressao
                        {
                            CdEtiqueta = Etiqueta.Codigo,
                            NmEtiqueta = Etiqueta.Descricao,
                            Parametros = Etiqueta.DsCorpoEtiqueta,
                            CdTipoEtiqueta = Etiqueta.CdTipoEtiqueta
                        };
                        Etiqueta.Impressao.ListaParametros = GerarListaParametros(Etiqueta.ListaVariaveis);
                        await ImprimeEtiqueta(Etiqueta.Impressao, d);
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                throw new JALBEREXException("Erro ao imprimir etiqueta de Inspeção:" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Builds a one-row table named "Parametros"; the name lacks "ParametrosNumerados", so
        /// ConvertDataSetToDictionary reads its single row without suffixes. Dates use the current
        /// culture's short date format.
        /// </summary>
        private DataSet ConfiguraVariaveisInspecao(InspecaoRecebimento inspRecebimento, InspecaoRecebimentoLotes lote)
        {
            System.Data.DataSet dsParametros = new System.Data.DataSet();
            System.Data.DataTable dtParametros = new System.Data.DataTable("Parametros");
            dsParametros.Tables.Add(dtParametros);
            dtParametros.Columns.Add("CD_EMPRESA", typeof(string));
            dtParametros.Columns.Add("CD_FILIAL", typeof(string));
            dtParametros.Columns.Add("NM_FILIAL", typeof(string));
            dtParametros.Columns.Add("NR_INSPECAO", typeof(string));
            dtParametros.Columns.Add("STATUS_INSPECAO", typeof(string));
            dtParametros.Columns.Add("STATUS_WORKFLOW_PNC", typeof(string));
            dtParametros.Columns.Add("DT_VALIDADE_FORMATADA", typeof(string));
            dtParametros.Columns.Add("DT_RECEBIMENTO", typeof(string));
            dtParametros.Columns.Add("DT_PRODUCAO_FORMATADA", typeof(string));
            dtParametros.Columns.Add("NR_LOTE_INTERNO", typeof(string));
            dtParametros.Columns.Add("CD_ITEM", typeof(string));
            dtParametros.Columns.Add("NM_ITEM", typeof(string));
            dtParametros.Columns.Add("QT_ITEM", typeof(string));
            dtParametros.Columns.Add("CD_UNIDADE_MEDIDA", typeof(string));
            dtParametros.Columns.Add("NR_SEQ_NNC", typeof(string));
            dtParametros.Columns.Add("NM_FORNECEDOR", typeof(string));

            DataRow drParametros = dtParametros.NewRow();
            drParametros["CD_EMPRESA"] = inspRecebimento.CdEmpresa.ToString();
            drParametros["CD_FILIAL"] = inspRecebimento.CdFilial.ToString();
            drParametros["NM_FILIAL"] = inspRecebimento.NmFilial;
            drParametros["NR_INSPECAO"] = inspRecebimento.NrSeqInspecao.ToString();
            drParametros["STATUS_INSPECAO"] = inspRecebimento.ResultadoInspecaoEnum;
            // Any value other than "N", including null, shows as "Ativo".
            drParametros["STATUS_WORKFLOW_PNC"] = inspRecebimento.IdPnc != "N" ? "Ativo" : "Inativo";
            drParametros["DT_VALIDADE_FORMATADA"] = lote.DtValidade.ToShortDateString();
            drParametros["DT_RECEBIMENTO"] = inspRecebimento.DtEntrega.ToShortDateString();
            drParametros["DT_PRODUCAO_FORMATADA"] = lote.DtProducao.ToShortDateString();
            // NR_LOTE_INTERNO is filled from the lot's supplier lot number.
            drParametros["NR_LOTE_INTERNO"] = lote.NrLoteFornecedor.ToString();
            drParametros["CD_ITEM"] = inspRecebimento.CdItem.ToString();
            drParametros["NM_ITEM"] = inspRecebimento.NmItem.ToString();
            drParametros["QT_ITEM"] = lote.QtItemRecebido.ToString();
            drParametros["CD_UNIDADE_MEDIDA"] = inspRecebimento.CdUnidadeMedida.ToString();
            drParametros["NR_SEQ_NNC"] = inspRecebimento.NrSeqNNC.ToString();
            drParametros["NM_FORNECEDOR"] = inspRecebimento.NmFornecedor.ToString();

            dtParametros.Rows.Add(drParametros);
            return dsParametros;
        }
    }
}
