// Stand-in for the Facebook sharing plug-in (Facebook.Unity): a share is logged and kept in FB.LastShare.
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>The text of the last share, for the host to show; null before any.</summary>
        public static string LastShare;

        public static void ShareLink(System.Uri contentURL = null, string contentTitle = "", string contentDescription = "")
        {
            LastShare = string.Join(" ", new[] { contentTitle, contentDescription, contentURL?.ToString() }
                .Where(s => !string.IsNullOrEmpty(s)));
            Debug.Log("Share: " + LastShare);
        }
    }
}
