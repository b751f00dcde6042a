using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// A successful result with its message, the action the screen should take next and the data.
    /// </summary>
    public class SuccessResult<T> : Result<T>
    {
        public SuccessResult(string message, AcaoRetornoEnum acao, T data)
        {
            Success = true;
            Type = ResultTypeEnum.Success;
            Message = message;
            Action = acao;
            Data = data;
        }
    }
}
