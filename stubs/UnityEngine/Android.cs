// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) as the billing
// plug-in's caller uses it. It records each Call and answers unpaid: nothing ever calls back.
// Only a test's own SendMessage("RechargeCallBack", ...) on the recharge object delivers a payment.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call made through the bridge, as "Class.method(args)".</summary>
        public static readonly List<string> Calls = new List<string>();
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public void Call(string methodName, params object[] args)
        {
            string line = className + "." + methodName + "(" + string.Join(",", args) + ")";
            Calls.Add(line);
            Debug.Log("billing stand-in: " + line + " -> unpaid");
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(className + "." + fieldName);
        }
    }
}
