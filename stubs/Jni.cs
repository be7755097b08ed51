// Stand-in for the Java bridge (Google.Developers.JavaObjWrapper) and the Google API types that
// the generated wrapper names (Com.Google.Android.Gms.Common.Api). There is no Java machine here:
// CreateInstance keeps the class name and arguments and hands out a new non-zero handle.
using System;
using System.Threading;

namespace Google.Developers
{
    public class JavaObjWrapper
    {
        private static long _lastHandle;

        public IntPtr RawObject { get; private set; }
        public string ClassName { get; private set; }
        public object[] Arguments { get; private set; }

        public JavaObjWrapper()
        {
        }

        public JavaObjWrapper(IntPtr rawObject)
        {
            RawObject = rawObject;
        }

        public void CreateInstance(string className, object[] args)
        {
            ClassName = className;
            Arguments = args;
            RawObject = new IntPtr(Interlocked.Increment(ref _lastHandle));
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
    }

    public class GoogleApiClient : global::Google.Developers.JavaObjWrapper
    {
    }
}
