using System.Runtime.CompilerServices;

namespace Engine.MultiThreading.Common
{
    /// <summary>
    /// Both fields are public and writable, and the constructor stores its arguments without
    /// checks, so null is allowed.
    /// </summary>
    public class HashAndValue
    {
        public string Hash;
        public string Value;


        /// <summary>
        /// Хэш-сумма, Значение (возможно сложное построенное по определенным правилам)
        /// </summary>
        /// <param name="hash"></param>
        /// <param name="value"></param>
        public HashAndValue(string hash, string value)
        {
            Hash = hash;
            Value = value;
        }
    }
   
}
