/*
 * Converts objects to and from JSON with Newtonsoft.Json, either as strings or as byte arrays, and
 * reads a JSON web response into a typed object. The byte form stores the JSON text's UTF-16 code
 * units directly, two bytes per char, so ObjectToByteArray and ByteArrayToObject must be used as a
 * pair. The readers that take a Type return null on any failure instead of throwing.
 */
using System;
using System.Net;
using System.IO;
using Newtonsoft.Json;

namespace GalleRia.Core
{
    public static class Serialization
    {
        public const double EPSILON = 0.00001;

        #region Regular
        public static string ObjectToString(Object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static Object StringToObject(string s, Type t)
        {
            try
            {
                return JsonConvert.DeserializeObject(s, t);
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region Byte Array
        public static byte[] ObjectToByteArray(Object obj)
        {
            var s = JsonConvert.SerializeObject(obj);
            return GetBytes(s);
        }

        public static Object ByteArrayToObject(byte[] b, Type t)
        {
            try
            {
                var s = GetString(b);
                return JsonConvert.DeserializeObject(s, t);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static byte[] ByteArrayToByteArray(byte[] s)
        {
            byte[] t = new byte[s.Length];
            Buffer.BlockCopy(s, 0, t, 0, s.Length);
            return t;
        }

        static byte[] GetBytes(string str)
        {
            // Copies raw char memory in the machine's byte order, so "ab" becomes 4 bytes.
            byte[] bytes = new byte[str.Length * sizeof(char)];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        static string GetString(byte[] bytes)
        {
            char[] chars = new char[bytes.Length / sizeof(char)];
            Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }
        #endregion

        /// <summary>
        /// Unlike the Type-based readers, this does not catch, so read or parse errors reach the
        /// caller. Disposing the reader also closes the response stream.
        /// </summary>
        public static T GetBodyFromWebResponse<T>(WebResponse resp)
        {
            string body = "";
            using (var sr = new StreamReader(resp.GetResponseStream()))
            {
                body = sr.ReadToEnd();
            }
            return JsonConvert.DeserializeObject<T>(body);
        }

        public static string DoublesToString(double? d1, double? d2)
        {
            // Null becomes 0, and values use the current culture's number format, so 1.5 and null
            // give "1.5|0" where the decimal separator is a point.
            return String.Format("{0}|{1}", d1 ?? 0, d2 ?? 0);
        }
    }
}
