using System;

namespace JALBEREX.Common
{
    /// <summary>
    /// A business message for the operator. ShowAlert false shows it as a status message, true as
    /// an error dialog.
    /// </summary>
    public class JALBEREXException : Exception
    {
        public JALBEREXException(string message) : base(message)
        {
        }

        public bool ShowAlert { get; set; }
    }
}
