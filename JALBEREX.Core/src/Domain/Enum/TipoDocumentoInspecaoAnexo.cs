/*
 * Attachment document types with explicit non-sequential codes and Display descriptions; no member
 * is 0, so an unset value matches none.
 */
using System.ComponentModel.DataAnnotations;

namespace JALBEREX.Core.Domain.Enum
{
    public enum TipoDocumentoInspecaoAnexo
    {
        [Display(Description = "Laudo")]
        Laudo = 76, //L

        [Display(Description = "Imagem Não Conformidade")]
        ImagemNaoConformidade = 78, //N

        [Display(Description = "Imagens")]
        Imagens = 73, //I

        [Display(Description = "Outros Documentos")]
        OutrosDocumentos = 68 //D
    }
}
