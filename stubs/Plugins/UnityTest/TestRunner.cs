// Stand-in for Unity Test Tools' UnityTest.TestRunner: the scene object that runs the integration
// tests one at a time; currentTest is the one running now (set by whoever runs the tests).
using UnityEngine;

namespace UnityTest
{
    public class TestRunner : MonoBehaviour
    {
        public TestComponent currentTest;
    }
}
