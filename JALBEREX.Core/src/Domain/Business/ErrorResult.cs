using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// A failed result carrying only the message.
    /// </summary>
    public class ErrorResult<T> : Result<T>
    {
        public ErrorResult(string message)
        {
            Success = false;
            Type = ResultTypeEnum.Error;
            Message = message;
        }
    }
}
