// Stand-in for the UnityEngine.Assertions namespace (Unity engine, not available here). src/ names it in a
// using directive but calls no assertion; this one type keeps the directive resolvable.
using System;

namespace UnityEngine.Assertions {
    public class AssertionException : Exception {
        public AssertionException(string message) : base(message) { }
    }
}
