// ReSharper disable once CheckNamespace

using JALBEREX.Api.Client;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client
{
  /// <summary>
  /// Exposes the address and storage operations of IEnderecoService as HTTP calls under an
  /// "endereco" root. Each method adds no logic of its own: it forwards its arguments to the
  /// inherited GetAsync or PostAsync, giving a resource name followed by alternating parameter name
  /// and value pairs. Several methods share one resource, such as "posicao", "rua", "box" or
  /// "validar_enderecamento", and differ only in which named parameters they send. The class
  /// declares no fields, so its methods place no order on one another.
  /// </summary>
  public class EnderecoProxy : ClientBase, IEnderecoService
  {
    /// <summary>
    /// The root is built by plain string concatenation, so "endereco" is appended directly to
    /// whatever ClientConfig.BASEURL holds, and every call below passes its resource name on top of
    /// this root.
    /// </summary>
    public EnderecoProxy() : base(ClientConfig.BASEURL + "endereco") { }

    /// <summary>
    /// Lists storage locations for a company and branch; the platform variant below calls the same
    /// "estocagem" resource with one extra cdPlataforma pair.
    /// </summary>
    public async Task<List<EstocagemFisica>> ListarLocalEstocagem(int cdEmpresa, int cdFilial)
    {
      return await GetAsync<List<EstocagemFisica>>(
                    "estocagem",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial
                  );
    }
    public async Task<List<EstocagemFisica>> ListarLocalEstocagemPlataforma(int cdEmpresa, int cdFilial, int cdPlataforma)
    {
      return await GetAsync<List<EstocagemFisica>>(
                    "estocagem",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdPlataforma", cdPlataforma
                  );
    }

    /// <summary>
    /// Lists the streets of one storage location, keyed by the chain of company, branch and
    /// location.
    /// </summary>
    public async Task<List<Rua>> ListarRua(int cdEmpresa, int cdFilial, int cdLocalEstocagem)
    {
      return await GetAsync<List<Rua>>(
                    "rua",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdLocalEstocagem", cdLocalEstocagem
                );
    }
    /// <summary>
    /// Goes one level below ListarRua in the same key chain, adding cdRua to select the boxes of a
    /// single street.
    /// </summary>
    public async Task<List<Box>> ListarBox(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua)
    {
      return await GetAsync<List<Box>>(
                    "box",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdLocalEstocagem", cdLocalEstocagem,
                    "cdRua", cdRua
                );
    }

    /// <summary>
    /// The nullable filters cdRua, cdBox and nrNivel are handed over unchanged. For example, a call
    /// with cdRua 3 and cdBox null still lists the cdBox pair, which leaves the treatment of null
    /// to the base helper. The enum and the availability flag are always sent.
    /// </summary>
    public async Task<List<Posicao>> ListarPosicao(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int? cdRua, int? cdBox, int? nrNivel, TipoPosicaoEnum idTipo, bool idSomenteDisponivel)
    {
      return await GetAsync<List<Posicao>>(
                    "posicao",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdLocalEstocagem", cdLocalEstocagem,
                    "cdRua", cdRua,
                    "cdBox", cdBox,
                    "nrNivel", nrNivel,
                    "idTipo", idTipo,
                    "idSomenteDisponivel", idSomenteDisponivel
                );
    }

    /// <summary>
    /// Uses the same "posicao" resource as ListarPosicao, but filters by item in place of the
    /// location, street and box hierarchy.
    /// </summary>
    public async Task<List<Posicao>> ListarPosicaoPorItem(int cdEmpresa, int cdFilial, int cdItem)
    {
      return await GetAsync<List<Posicao>>(
                    "posicao",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdItem", cdItem
                );
    }

    /// <summary>
    /// Returns a single Rua instead of a list from the "rua" resource; at the call site, the only
    /// difference from ListarRua is the added dsSigla pair.
    /// </summary>
    public async Task<Rua> ConsultarRuaSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, string dsSigla)
    {
      return await GetAsync<Rua>(
                    "rua",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdLocalEstocagem", cdLocalEstocagem,
                    "dsSigla", dsSigla
                );
    }

    /// <summary>
    /// Mirrors ConsultarRuaSigla one level down: it reads the "box" resource with the street key
    /// plus the code in dsSigla.
    /// </summary>
    public async Task<Box> ConsultarBoxSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua, string dsSigla)
    {
      return await GetAsync<Box>(
                    "box",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdLocalEstocagem", cdLocalEstocagem,
                    "cdRua", cdRua,
                    "dsSigla", dsSigla
                );
    }

    /// <summary>
    /// Here cdRua is required while cdBox is nullable, so a position code can be looked up with or
    /// without a box.
    /// </summary>
    public async Task<Posicao> ConsultarPosicaoSigla(int cdEmpresa, int cdFilial, int cdLocalEstocagem, int cdRua, int? cdBox, string dsSigla)
    {
      return await GetAsync<Posicao>(
                    "posicao",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdLocalEstocagem", cdLocalEstocagem,
                    "cdRua", cdRua,
                    "cdBox", cdBox,
                    "dsSigla", dsSigla
                );
    }

    /// <summary>
    /// Reads a dock from its own "doca" resource, but the result is deserialized as a Posicao.
    /// </summary>
    public async Task<Posicao> ConsultarDoca(int cdEmpresa, int cdFilial, string dsDoca)
    {
      return await GetAsync<Posicao>(
                    "doca",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "dsDoca", dsDoca
                );
    }

    public async Task<Posicao> ObterPosicao(int cdEmpresa, int cdFilial, int cdPosicao)
    {
      return await GetAsync<Posicao>(
                    "posicao",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdPosicao", cdPosicao
                );
    }

    /// <summary>
    /// Same resource and result type as ObterPosicao; the position is identified by its barcode
    /// string instead of the numeric cdPosicao.
    /// </summary>
    public async Task<Posicao> ObterPosicaoCB(int cdEmpresa, int cdFilial, string cdBarraPosicao)
    {
      return await GetAsync<Posicao>(
                    "posicao",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdBarraPosicao", cdBarraPosicao
                );
    }

    /// <summary>
    /// Because idSomenteAtivos defaults to false, a caller that omits it still sends the flag
    /// explicitly as false.
    /// </summary>
    public async Task<Box> ObterBoxPorPosicao(int cdEmpresa, int cdFilial, int cdPosicao, bool idSomenteAtivos = false)
    {
      return await GetAsync<Box>(
                    "box",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdPosicao", cdPosicao,
                    "idSomenteAtivos", idSomenteAtivos
                );
    }

    /// <summary>
    /// Calls the "sugestao" resource and reads a single int from the answer. It mixes the required
    /// keys with nullable filters and a decimal gross weight, all passed through in the order
    /// listed.
    /// </summary>
    public async Task<int> SugerirPosicao(int cdEmpresa, int cdFilial, int cdItem, string cdMercado,
      int? cdLocalEstocagem, int? cdEstocagemPosicao, int? cdTipoMovimentacao, decimal? qtPesoBruto,
      string cdEstocagemPosicaoAtual, int? nrSIF, int? cdTipoPosicao)
    {
      return await GetAsync<int>(
                    "sugestao",
                    "cdEmpresa", cdEmpresa,
                   "cdFilial", cdFilial,
                   "cdItem", cdItem,
                   "cdMercado", cdMercado,
                   "cdLocalEstocagem", cdLocalEstocagem,
                   "cdEstocagemPosicao", cdEstocagemPosicao,
                   "cdTipoMovimentacao", cdTipoMovimentacao,
                   "qtPesoBruto", qtPesoBruto,
                   "cdEstocagemPosicaoAtual", cdEstocagemPosicaoAtual,
                   "nrSIF", nrSIF,
                   "cdTipoPosicao", cdTipoPosicao
                );
    }

    /// <summary>
    /// Posts the restriction object as the request body to "restricao" and returns the bool answer
    /// read back.
    /// </summary>
    public async Task<bool> RetornaRestricaoUsuarioArmazenagem(UsuarioRestricaoArmazenagem usuario)
    {
      return await PostAsync<bool>(usuario, "restricao");
    }

    /// <summary>
    /// The storage location is optional here, unlike most lookups in this class.
    /// </summary>
    public async Task<Posicao> RetornaPosicaoPicking(int cdEmpresa, int cdFilial, int? cdLocalEstocagem)
    {
      return await GetAsync<Posicao>(
                    "picking",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdLocalEstocagem", cdLocalEstocagem
                );
    }

    /// <summary>
    /// The type is sent as a plain int, while ListarPosicao sends TipoPosicaoEnum under the same
    /// "idTipo" name.
    /// </summary>
    public async Task<Posicao> RetornarPosicaoPorTipo(int cdEmpresa, int cdFilial, int idTipo)
    {
      return await GetAsync<Posicao>(
                    "posicao",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "idTipo", idTipo
                );
    }

    /// <summary>
    /// The two overloads differ only in how the destination is given: a barcode string here, a
    /// numeric cdPosicaoDestino in the next method. C# picks between them by the static type of
    /// that argument.
    /// </summary>
    public async Task<Posicao> ValidarEnderecamento(int cdEmpresa, int cdFilial, int cdItem, int cdLocalEstocagem, int cdPosicaoSugerida, string cdBarraPosicaoDestino, int? cdPosicaoOrigem)
    {
      return await GetAsync<Posicao>(
                    "validar_enderecamento",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdItem", cdItem,
                    "cdLocalEstocagem", cdLocalEstocagem,
                    "cdPosicaoSugerida", cdPosicaoSugerida,
                    "cdBarraPosicaoDestino", cdBarraPosicaoDestino,
                    "cdPosicaoOrigem", cdPosicaoOrigem
                );
    }

    public async Task<Posicao> ValidarEnderecamento(int cdEmpresa, int cdFilial, int cdItem, int cdLocalEstocagem, int cdPosicaoSugerida, int cdPosicaoDestino, int? cdPosicaoOrigem)
    {
      return await GetAsync<Posicao>(
                    "validar_enderecamento",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdItem", cdItem,
                    "cdLocalEstocagem", cdLocalEstocagem,
                    "cdPosicaoSugerida", cdPosicaoSugerida,
                    "cdPosicaoDestino", cdPosicaoDestino,
                    "cdPosicaoOrigem", cdPosicaoOrigem
                );
    }

    /// <summary>
    /// Posts with a null body, so all data travels in the name and value pairs. The Posicao result
    /// is awaited and dropped, so the caller only sees completion or an exception.
    /// </summary>
    public async Task EnderecarPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdItem, int cdPosicao, string cdPrograma , string cdUsuario)
    {
      await PostAsync<Posicao>(null,
                    "validar_enderecamento",
                    "cdEmpresa", cdEmpresa,
                    "cdFilial", cdFilial,
                    "cdItem", cdItem,
                    "cdBarraPalete", cdBarraPalete,
                    "cdItem", cdItem,
                    "cdPosicao", cdPosicao,
                    "cdPrograma", cdPrograma,
                    "cdUsuario", cdUsuario
                );
    }

    /// <summary>
    /// Sends the whole Enderecamento object as the body to the same resource, with no query pairs.
    /// </summary>
    public async Task EnderecarPalete(Enderecamento enderecamento)
    {
      await PostAsync<Posicao>(enderecamento, "validar_enderecamento");
    }

    /// <summary>
    /// Makes the same "restricao" post as RetornaRestricaoUsuarioArmazenagem but drops the bool
    /// answer.
    /// </summary>
    public async Task ValidarRestricaoUsuarioArmazenagem(UsuarioRestricaoArmazenagem usuario)
    {
      await PostAsync<bool>(usuario, "restricao");
    }
  }
}
