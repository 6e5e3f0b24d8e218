// Stand-in for the Facebook SDK for Unity (Facebook.Unity; not Facebook's code): no one is logged in and a log-in ends
// cancelled; a Graph request answers with an error, and nothing is sent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public static class FB
    {
        public static bool IsLoggedIn
        {
            get { return false; }
        }

        public static void Init()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // The callback runs before this method returns, whereas the SDK calls it later, once
            // its log-in dialog closes.
            if (callback != null)
                callback(new Result { Cancelled = true });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            if (callback != null)
                callback(new Result { Error = "not logged in" });
        }

        /// <summary>
        /// No request dialog opens here, unlike the SDK, and the message goes nowhere; ShareLink
        /// below likewise shows nothing.
        /// </summary>
        public static void AppRequest(string message)
        {
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "")
        {
        }

        class Result : ILoginResult, IGraphResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }

            public IDictionary<string, object> ResultDictionary
            {
                get { return new Dictionary<string, object>(); }
            }

            public Texture2D Texture
            {
                get { return null; }
            }
        }
    }
}
