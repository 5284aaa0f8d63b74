// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections;
namespace UnityEngine
{
    // A game script: gets the frame loop's messages, runs coroutines and delayed calls.
    public partial class MonoBehaviour : Behaviour
    {
        internal Messages m_messages;
        internal bool m_awoken;
        internal bool m_started;
        // OnEnable was sent and OnDisable not yet.
        internal bool m_onEnableSent;

        public static void print(object a_message)
        {
            Debug.Log(a_message);
        }

        public Coroutine StartCoroutine(IEnumerator a_routine)
        {
            return Loop.StartCoroutine(this, a_routine, null);
        }

        public Coroutine StartCoroutine(string a_methodName)
        {
            return StartCoroutine(a_methodName, null);
        }

        public Coroutine StartCoroutine(string a_methodName, object a_value)
        {
            object _result = Messages.Call(this, a_methodName, a_value, true);
            return _result is IEnumerator _routine ? Loop.StartCoroutine(this, _routine, a_methodName) : null;
        }

        public void StopCoroutine(string a_methodName)
        {
            Loop.StopCoroutines(this, a_methodName, null);
        }

        public void StopCoroutine(IEnumerator a_routine)
        {
            Loop.StopCoroutines(this, null, a_routine);
        }

        public void StopAllCoroutines()
        {
            Loop.StopCoroutines(this, null, null);
        }

        public void Invoke(string a_methodName, float a_time)
        {
            Loop.AddInvoke(this, a_methodName, a_time, -1f);
        }

        public void InvokeRepeating(string a_methodName, float a_time, float a_repeatRate)
        {
            Loop.AddInvoke(this, a_methodName, a_time, a_repeatRate);
        }

        public void CancelInvoke()
        {
            Loop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string a_methodName)
        {
            Loop.CancelInvokes(this, a_methodName);
        }

        public bool IsInvoking()
        {
            return Loop.IsInvoking(this, null);
        }

        public bool IsInvoking(string a_methodName)
        {
            return Loop.IsInvoking(this, a_methodName);
        }
    }
}
