// Stand-in for UnityEngine.WWW (Unity's old web class): only EscapeURL, which encodes as Unity's
// WWWTranscoder does (UTF-8; space as '+'; control, non-ASCII and reserved bytes as lower-case %xx).
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        const string Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

        public static string EscapeURL(string s)
        {
            if (s == null)
                return null;
            StringBuilder result = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == ' ')
                    result.Append('+');
                else if (b < 32 || b > 126 || Forbidden.IndexOf((char)b) >= 0)
                    result.Append('%').Append(b.ToString("x2"));
                else
                    result.Append((char)b);
            }
            return result.ToString();
        }
    }
}
