// Stand-in for Unity's AndroidJavaClass and AndroidJavaObject: compiled for the Android package checker, never run here.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public T Call<T>(string methodName, params object[] args) { throw new NotSupportedException("Android only"); }

        public T GetStatic<T>(string fieldName) { throw new NotSupportedException("Android only"); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
