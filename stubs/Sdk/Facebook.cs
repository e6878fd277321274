// Stand-in for the Facebook SDK for Unity (Facebook.Unity: FB, AccessToken, the result interfaces, HttpMethod;
// Facebook.MiniJSON.Json handed on to System.Text.Json). No network: FB answers from a local test user
// (FacebookTestUser) who has no friends and no app requests unless a test adds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = permissions;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    // A friend of the test user who plays the game (what "me/friends" answers).
    public class FacebookTestFriend
    {
        public string id;
        public string name;
        public string firstName;
    }

    // An app request (a gift) sent to the test user (what "me/apprequests" answers).
    public class FacebookTestAppRequest
    {
        public string id;
        public string fromId;
        public string fromName;
        public string message;
        public string data;
    }

    // An app request the app sent through FB.AppRequest.
    public class FacebookSentAppRequest
    {
        public string requestId;
        public string message;
        public List<string> to;
        public string data;
        public string title;
    }

    // The local Facebook account the stand-in answers for. Tests may add friends and app requests.
    public static class FacebookTestUser
    {
        public static string Id = "100000000000001";
        public static string Name = "Test User";
        public static string FirstName = "Test";
        public static string Token = "EAALocalTestUserToken";
        public static readonly List<FacebookTestFriend> Friends = new List<FacebookTestFriend>();
        public static readonly List<FacebookTestAppRequest> AppRequests = new List<FacebookTestAppRequest>();
        public static readonly List<FacebookSentAppRequest> SentAppRequests = new List<FacebookSentAppRequest>();
    }

    internal class FacebookResult : IGraphResult, ILoginResult, IAppRequestResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public Texture2D Texture { get; set; }
        public AccessToken AccessToken { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }

        public static FacebookResult Of(Dictionary<string, object> dictionary)
        {
            FacebookResult result = new FacebookResult();
            result.ResultDictionary = dictionary;
            result.RawResult = Json.Serialize(dictionary);
            return result;
        }

        public static FacebookResult Failure(string message, string type, long code)
        {
            Dictionary<string, object> error = new Dictionary<string, object>();
            error["message"] = message;
            error["type"] = type;
            error["code"] = code;
            Dictionary<string, object> body = new Dictionary<string, object>();
            body["error"] = error;
            FacebookResult result = Of(body);
            result.Error = message;
            return result;
        }
    }

    public static class FB
    {
        private static int nextRequestId = 1;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// Only checks that Init ran; unlike the SDK, no app activation event is logged.
        /// </summary>
        public static void ActivateApp()
        {
            CheckInitialized();
        }

        /// <summary>
        /// No login dialog is shown: the test user is always logged in with every requested
        /// permission granted and none declined, the token lasts 60 days from now, and the callback
        /// runs before this returns; in the SDK the player can cancel or decline permissions, and
        /// the result arrives later.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            CheckInitialized();
            List<string> granted = new List<string>();
            if (permissions != null)
            {
                granted.AddRange(permissions);
            }
            AccessToken token = new AccessToken(FacebookTestUser.Token, FacebookTestUser.Id, DateTime.UtcNow.AddDays(60), granted);
            AccessToken.CurrentAccessToken = token;

            Dictionary<string, object> body = new Dictionary<string, object>();
            body["access_token"] = token.TokenString;
            body["user_id"] = token.UserId;
            body["permissions"] = string.Join(",", granted);
            body["granted_permissions"] = new List<object>(granted);
            body["declined_permissions"] = new List<object>();
            body["expiration_timestamp"] = new DateTimeOffset(token.ExpirationTime).ToUnixTimeSeconds().ToString();
            FacebookResult result = FacebookResult.Of(body);
            result.AccessToken = token;
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogOut()
        {
            CheckInitialized();
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// formData is ignored, and the answer is built locally by Graph and handed to the callback
        /// before this returns, instead of coming from a request to the Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            CheckInitialized();
            FacebookResult result = Graph(query, method);
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// filters, excludeIds and maxRecipients are ignored. When recipients are given, no dialog
        /// is shown: the request is recorded in FacebookTestUser.SentAppRequests with an id
        /// counting up from 1 and is reported as sent.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            CheckInitialized();
            FacebookResult result;
            List<string> recipients = to == null ? new List<string>() : new List<string>(to);
            if (!IsLoggedIn)
            {
                result = FacebookResult.Failure("An active access token must be used to query information about the current user.", "OAuthException", 2500);
            }
            else if (recipients.Count == 0)
            {
                // The friend selector: with no one to pick locally, the player closes it.
                Dictionary<string, object> body = new Dictionary<string, object>();
                body["cancelled"] = true;
                result = FacebookResult.Of(body);
                result.Cancelled = true;
            }
            else
            {
                FacebookSentAppRequest sent = new FacebookSentAppRequest();
                sent.requestId = (nextRequestId++).ToString();
                sent.message = message;
                sent.to = recipients;
                sent.data = data;
                sent.title = title;
                FacebookTestUser.SentAppRequests.Add(sent);

                Dictionary<string, object> body = new Dictionary<string, object>();
                body["request"] = sent.requestId;
                body["to"] = string.Join(",", recipients);
                result = FacebookResult.Of(body);
                result.RequestID = sent.requestId;
                result.To = recipients;
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        private static void CheckInitialized()
        {
            if (!IsInitialized)
            {
                throw new NullReferenceException("Facebook object is not yet loaded.  Did you call FB.Init()?");
            }
        }

        // Answers a Graph API query for the test user: "me" (with friends when asked), "me/friends",
        // "me/apprequests", "<id>/picture", and DELETE of one of the test user's app requests.
        private static FacebookResult Graph(string query, HttpMethod method)
        {
            string path = query;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            int questionMark = query.IndexOf('?');
            if (questionMark >= 0)
            {
                path = query.Substring(0, questionMark);
                foreach (string pair in query.Substring(questionMark + 1).Split('&'))
                {
                    int equals = pair.IndexOf('=');
                    if (equals > 0)
                    {
                        parameters[pair.Substring(0, equals)] = Uri.UnescapeDataString(pair.Substring(equals + 1));
                    }
                }
            }
            path = path.Trim('/');
            if (path.StartsWith("me", StringComparison.Ordinal) && (path.Length == 2 || path[2] == '/'))
            {
                path = FacebookTestUser.Id + path.Substring(2);
            }

            string token;
            if (!parameters.TryGetValue("access_token", out token))
            {
                token = AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.TokenString : null;
            }
            if (token == null)
            {
                return FacebookResult.Failure("An active access token must be used to query information about the current user.", "OAuthException", 2500);
            }
            if (token != FacebookTestUser.Token)
            {
                return FacebookResult.Failure("Invalid OAuth access token.", "OAuthException", 190);
            }

            string[] parts = path.Split('/');
            if (method == HttpMethod.GET && parts.Length == 1 && parts[0] == FacebookTestUser.Id)
            {
                string fields;
                parameters.TryGetValue("fields", out fields);
                Dictionary<string, object> me = new Dictionary<string, object>();
                me["id"] = FacebookTestUser.Id;
                me["first_name"] = FacebookTestUser.FirstName;
                me["name"] = FacebookTestUser.Name;
                if (fields != null && fields.Contains("friends"))
                {
                    // The friends edge lists every entry of FacebookTestUser.Friends in one page
                    // with no paging, whatever permissions the login granted; the Graph API
                    // returns friends only when user_friends was granted.
                    me["friends"] = FriendsPage();
                }
                return FacebookResult.Of(me);
            }
            if (method == HttpMethod.GET && parts.Length == 2 && parts[0] == FacebookTestUser.Id && parts[1] == "friends")
            {
                return FacebookResult.Of(FriendsPage());
            }
            if (method == HttpMethod.GET && parts.Length == 2 && parts[0] == FacebookTestUser.Id && parts[1] == "apprequests")
            {
                List<object> requests = new List<object>();
                foreach (FacebookTestAppRequest request in FacebookTestUser.AppRequests)
                {
                    requests.Add(AppRequestData(request));
                }
                Dictionary<string, object> page = new Dictionary<string, object>();
                page["data"] = requests;
                return FacebookResult.Of(page);
            }
            if (method == HttpMethod.GET && parts.Length == 2 && parts[1] == "picture" && IsKnownUser(parts[0]))
            {
                int width = ParseInt(parameters, "width", 50);
                int height = ParseInt(parameters, "height", 50);
                string redirect;
                if (parameters.TryGetValue("redirect", out redirect) && redirect == "false")
                {
                    Dictionary<string, object> picture = new Dictionary<string, object>();
                    picture["data"] = PictureData(parts[0], width, height);
                    return FacebookResult.Of(picture);
                }
                FacebookResult image = new FacebookResult();
                image.RawResult = "";
                // The picture comes back as a blank texture of the requested size with an empty
                // RawResult, not as the user's image downloaded from Facebook.
                image.Texture = new Texture2D(width, height);
                return image;
            }
            if (method == HttpMethod.DELETE && parts.Length == 1)
            {
                FacebookTestAppRequest request = FacebookTestUser.AppRequests.Find(r => r.id == parts[0]);
                if (request != null)
                {
                    FacebookTestUser.AppRequests.Remove(request);
                    Dictionary<string, object> success = new Dictionary<string, object>();
                    success["success"] = true;
                    return FacebookResult.Of(success);
                }
            }
            // Any other path or method ends here with this GraphMethodException, including posts
            // and other requests the Graph API itself supports.
            return FacebookResult.Failure("Unsupported " + method.ToString().ToLowerInvariant() + " request. Object with ID '" + path
                + "' does not exist, cannot be loaded due to missing permissions, or does not support this operation.", "GraphMethodException", 100);
        }

        private static Dictionary<string, object> FriendsPage()
        {
            List<object> friends = new List<object>();
            foreach (FacebookTestFriend friend in FacebookTestUser.Friends)
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["first_name"] = friend.firstName != null ? friend.firstName : friend.name.Split(' ')[0];
                data["name"] = friend.name;
                data["id"] = friend.id;
                Dictionary<string, object> picture = new Dictionary<string, object>();
                picture["data"] = PictureData(friend.id, 128, 128);
                data["picture"] = picture;
                friends.Add(data);
            }
            Dictionary<string, object> summary = new Dictionary<string, object>();
            summary["total_count"] = (long)friends.Count;
            Dictionary<string, object> page = new Dictionary<string, object>();
            page["data"] = friends;
            page["summary"] = summary;
            return page;
        }

        private static Dictionary<string, object> PictureData(string userId, int width, int height)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["height"] = (long)height;
            data["is_silhouette"] = true;
            // Only builds the url from the id and size; nothing is fetched, and is_silhouette is
            // true for every user.
            data["url"] = "https://graph.facebook.com/" + userId + "/picture?width=" + width + "&height=" + height;
            data["width"] = (long)width;
            return data;
        }

        private static Dictionary<string, object> AppRequestData(FacebookTestAppRequest request)
        {
            Dictionary<string, object> from = new Dictionary<string, object>();
            from["name"] = request.fromName;
            from["id"] = request.fromId;
            Dictionary<string, object> to = new Dictionary<string, object>();
            to["name"] = FacebookTestUser.Name;
            to["id"] = FacebookTestUser.Id;
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["id"] = request.id;
            data["from"] = from;
            data["to"] = to;
            data["message"] = request.message;
            if (request.data != null)
            {
                data["data"] = request.data;
            }
            return data;
        }

        private static bool IsKnownUser(string id)
        {
            return id == FacebookTestUser.Id || FacebookTestUser.Friends.Exists(f => f.id == id);
        }

        private static int ParseInt(Dictionary<string, string> parameters, string name, int fallback)
        {
            string text;
            int value;
            return parameters.TryGetValue(name, out text) && int.TryParse(text, out value) ? value : fallback;
        }
    }
}

namespace Facebook.MiniJSON
{
    // MiniJSON's API on System.Text.Json: Deserialize gives Dictionary<string, object>, List<object>, long
    // (integers), double, string, bool or null (also for text that is not JSON); Serialize walks dictionaries and lists.
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return Convert(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                JsonWriterOptions options = new JsonWriterOptions();
                options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    Write(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dictionary[property.Name] = Convert(property.Value);
                    }
                    return dictionary;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(Convert(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long integer;
                    string raw = element.GetRawText();
                    if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && element.TryGetInt64(out integer))
                    {
                        return integer;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string || value is char)
            {
                writer.WriteStringValue(value.ToString());
            }
            else if (value is bool)
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (value is IDictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IList)
            {
                writer.WriteStartArray();
                foreach (object item in (IList)value)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else if (value is float)
            {
                writer.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is int || value is uint || value is long || value is sbyte || value is byte || value is short || value is ushort || value is ulong)
            {
                writer.WriteRawValue(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            }
            else if (value is double || value is decimal)
            {
                writer.WriteRawValue(System.Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
            }
            else
            {
                writer.WriteStringValue(value.ToString());
            }
        }
    }
}
