using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Outcome of a business call: whether it succeeded, the message for the user, the follow-up
    /// action for the screen and the data it produced.
    /// </summary>
    public class Result<T>
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public ResultTypeEnum Type { get; set; }

        public AcaoRetornoEnum Action { get; set; }

        public T Data { get; set; }
    }
}
