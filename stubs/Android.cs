// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaRunnable).
// There is no Java here: it prints each call that it is given and runs a runnable that it is
// handed, as the UI thread would.
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        protected readonly string who;

        public AndroidJavaObject(string who) => this.who = who;

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine($"[android] {who}.{methodName}({string.Join(", ", args.Select(a => a is AndroidJavaRunnable ? "runnable" : a))})");
            foreach (var run in args.OfType<AndroidJavaRunnable>()) run();
        }

        public override string ToString() => who;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) => Console.WriteLine($"[android] class {className}");

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine($"[android] {who}.{fieldName}");
            return (T)(object)new AndroidJavaObject(fieldName);
        }

        public void CallStatic(string methodName, params object[] args) =>
            Console.WriteLine($"[android] static {who}.{methodName}({string.Join(", ", args)})");
    }
}
