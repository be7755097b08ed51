/*
 * Wraps the Java class named in CLASS_NAME through JavaObjWrapper, either adopting an existing
 * object pointer or constructing a new Java instance from a GoogleApiClient.
 */
using System;
using Google.Developers;

namespace Com.Google.Android.Gms.Games
{
    public class Games_BaseGamesApiMethodImpl<R> : JavaObjWrapper where R : Com.Google.Android.Gms.Common.Api.Result
    {
        /// <summary>
        /// Slash-separated JNI class path, where $ marks the nested class.
        /// </summary>
        private const string CLASS_NAME = "com/google/android/gms/games/Games$BaseGamesApiMethodImpl";

        public Games_BaseGamesApiMethodImpl(IntPtr ptr) : base(ptr) { }

        public Games_BaseGamesApiMethodImpl(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1) : base()
        {
            CreateInstance(CLASS_NAME, new object[] { arg_GoogleApiClient_1 });
        }
    }
}
