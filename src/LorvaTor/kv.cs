/*
 * Holds a key with one typed value (string, long or double) and flags that mark which type is set.
 * Each setter clears all three slots first, so at most one flag is true afterwards.
 */
using System.Security.Cryptography;
using Sirenix.Utilities;
using UnityEngine;

namespace LorvaTor
{
    public struct kv
    {
        public string key;
        public bool IsString;
        public string valueString;
        public bool IsLong;
        public long valueLong;
        public bool IsDouble;
        public double valueDouble;
        
        public void SetValueString(string i_String)
        {
            ClearValues();
            IsString = true;
            valueString = i_String;
        }
        
        public void SetValueLong(long i_Long)
        {
            ClearValues();
            IsLong = true;
            valueLong = i_Long;
        }
        
        public void SetValueDouble(double i_Double)
        {
            ClearValues();
            IsDouble = true;
            valueDouble = i_Double;
        }
        
        /// <summary>
        /// Leaves the struct holding no value, with the string slot set to empty rather than null.
        /// Because kv is a struct, calling this or a setter on a copy leaves the original
        /// unchanged.
        /// </summary>
        public void ClearValues()
        {
            IsString = false;
            valueString = string.Empty;
            
            IsLong = false;
            valueLong = 0;

            IsDouble = false;
            valueDouble = 0;
        }
    }
}
