// Stand-in for the Unity engine: Coroutine (a running IEnumerator with nested routines and its current wait).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Routine }

        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        internal Wait _wait;
        int _yieldFrame;
        float _resumeTime;
        Coroutine _waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
            _stack.Push(routine);
        }

        /// Whether the current wait is over in this phase of the frame.
        internal bool IsReady(Wait phase)
        {
            switch (_wait)
            {
                case Wait.Frame: return phase == Wait.Frame && Time.frameCount > _yieldFrame;
                case Wait.Seconds: return phase == Wait.Frame && Time.frameCount > _yieldFrame && Time.Reached(_resumeTime);
                case Wait.Routine: return phase == Wait.Frame && (_waitFor._done || _waitFor._owner == null);
                default: return phase == _wait && (phase == Wait.EndOfFrame || Time.frameCount > _yieldFrame);
            }
        }

        /// Runs the routine up to its next yield.
        internal void Step()
        {
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); _done = true; return; }
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) _done = true;
                    continue;
                }
                object y = top.Current;
                _yieldFrame = Time.frameCount;
                if (y is IEnumerator nested) { _stack.Push(nested); continue; }
                // Values not matched below wait one frame whatever their type; Unity gives an
                // AsyncOperation its own wait until it finishes.
                if (y is Coroutine c) { _waitFor = c; _wait = Wait.Routine; }
                else if (y is WaitForSeconds w) { _resumeTime = Time.time + w._seconds; _wait = Wait.Seconds; }
                else if (y is WaitForFixedUpdate) _wait = Wait.Fixed;
                else if (y is WaitForEndOfFrame) _wait = Wait.EndOfFrame;
                else _wait = Wait.Frame;
                return;
            }
        }
    }
}
