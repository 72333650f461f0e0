// Stand-in for UnityEngine.WWW and WWWForm (Unity 4 API): there is no network, so every request finishes at once with an error.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        string m_Error;

        /// <summary>
        /// Every request fails at once in this stub: isDone is true and error is set with no
        /// network access, unlike Unity, which downloads the URL.
        /// </summary>
        public WWW(string url)
        {
            m_Error = "Could not resolve host: no network in this stand-in (" + url + ")";
            Debug.Log("[WWW] " + url + " -> " + m_Error);
        }

        public WWW(string url, WWWForm form) : this(url) { }

        public bool isDone { get { return true; } }
        public string error { get { return m_Error; } }
        public string text { get { return ""; } }
        public AssetBundle assetBundle { get { return null; } }

        public void Dispose() { }

        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(((int)b).ToString("x2"));
            }
            return sb.ToString();
        }

        public static string UnEscapeURL(string s)
        {
            if (s == null) return null;
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '+') bytes.Add((byte)' ');
                else if (c == '%' && i + 2 < s.Length && IsHex(s[i + 1]) && IsHex(s[i + 2]))
                {
                    bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else bytes.AddRange(Encoding.UTF8.GetBytes(c.ToString()));
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        static bool IsHex(char c) { return Uri.IsHexDigit(c); }
    }

    public sealed class WWWForm
    {
        public WWWForm() { }

        /// <summary>
        /// The field is ignored in this stub, unlike Unity's WWWForm, which adds it to the posted
        /// form data.
        /// </summary>
        public void AddField(string fieldName, string value)
        {
        }
    }
}
