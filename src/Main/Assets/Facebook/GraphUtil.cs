using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixlaria
{
    // Facebook Graph helpers: a user's picture query, the picture URL in a friend's data, loading a picture.
    public static class GraphUtil
    {
        public static string GetPictureQuery(string facebookID, int width, int height)
        {
            // For example, ("123", 128, 128) gives "/123/picture?width=128&height=128".
            return string.Format("/{0}/picture?width={1}&height={2}", facebookID, width, height);
        }

        // friend data: { "id": "...", "first_name": "...", "picture": { "data": { "url": "..." } } }
        public static string DeserializePictureURL(object friend)
        {
            // Returns null at the first missing key or non-dictionary level, and also when url is
            // not a string.
            Dictionary<string, object> friendData = friend as Dictionary<string, object>;
            object picture;
            if (friendData == null || !friendData.TryGetValue("picture", out picture))
            {
                return null;
            }

            Dictionary<string, object> pictureData = picture as Dictionary<string, object>;
            object data;
            if (pictureData == null || !pictureData.TryGetValue("data", out data))
            {
                return null;
            }

            Dictionary<string, object> urlData = data as Dictionary<string, object>;
            object url;
            if (urlData == null || !urlData.TryGetValue("url", out url))
            {
                return null;
            }
            return url as string;
        }

        // This build has no web client, so no picture comes back: the callback gets null.
        public static void LoadImgFromURL(string url, Action<Texture> callback)
        {
            Debug.Log("No web client to load the picture " + url);
            // The callback runs synchronously with null, so ProcessFriends never stores a friend
            // picture.
            callback(null);
        }
    }
}
