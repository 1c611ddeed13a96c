// Stand-in for Unity Test Tools' UnityTest.TestComponent: the object that marks an integration test in
// a scene, with its time limit and the result IntegrationTest.Pass/Fail record on it.
using UnityEngine;

namespace UnityTest
{
    public class TestComponent : MonoBehaviour
    {
        public enum ResultState { NotRun, Passed, Failed }

        // Seconds the test may run before a runner counts it as timed out.
        public float timeout = 5f;

        // Set by IntegrationTest.Pass/Fail; read by a runner.
        public ResultState result = ResultState.NotRun;
        public string resultMessage;

        // The test an object belongs to: the nearest TestComponent on it or above it.
        internal static TestComponent FindFor(GameObject go)
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                TestComponent test = t.GetComponent<TestComponent>();
                if (test != null) return test;
            }
            return null;
        }
    }
}
