// Stand-in for the Facebook SDK: FB.API answers a profile-picture request with a blank texture and
// any other request with an error. No network and no sign-in.
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { GET }

    public class FBResult
    {
        public string Error;
        public Texture2D Texture;
    }

    public delegate void FacebookDelegate(FBResult result);

    public static class FB
    {
        public static void API(string query, HttpMethod method, FacebookDelegate callback)
        {
            var result = new FBResult();
            if (query.Contains("/picture")) result.Texture = new Texture2D(1, 1) { name = query };
            else result.Error = "Facebook is not available here: " + query;
            if (callback != null) callback(result);
        }
    }
}
