/*
 * Wraps a message type and an untyped Messages payload, which GetMessages turns into a typed list,
 * either directly or by parsing its text as JSON with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.Entity
{
    public class TranselevadorRetorno
    {
        public string MessageType { get; set; }

        public object Messages { get; set; }

        public List<T> GetMessages<T>()
        {
            // A payload that is already a List<T> is returned as the same instance. Anything else
            // goes through ToString and JSON parsing, so a null Messages throws there. Newtonsoft
            // parse errors propagate, because only InvalidCastException is turned into null.
            if (Messages is List<T>)
            {
                return Messages as List<T>;
            }
            else
            {
                try
                {
                    return JsonConvert.DeserializeObject<List<T>>(Messages.ToString());
                }
                catch (InvalidCastException)
                {

                    return null;
                }

                
            }
        }
    }
}
