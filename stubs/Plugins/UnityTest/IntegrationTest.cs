// Stand-in for Unity Test Tools' IntegrationTest: a test script reports its verdict here; the verdict
// is logged and recorded on the test it belongs to (the TestComponent above the reporting object, or
// else the runner's current test), where a runner reads it.
using UnityEngine;
using UnityTest;

public static class IntegrationTest
{
    public static void Pass(GameObject go)
    {
        Record(go, TestComponent.ResultState.Passed, null);
    }

    public static void Fail(GameObject go)
    {
        Record(go, TestComponent.ResultState.Failed, null);
    }

    public static void Fail(GameObject go, string reason)
    {
        Record(go, TestComponent.ResultState.Failed, reason);
    }

    // Ends the test: passed if the condition holds, failed with the message if not.
    public static void Assert(GameObject go, bool condition, string message)
    {
        if (condition) Pass(go);
        else Fail(go, message);
    }

    static void Record(GameObject go, TestComponent.ResultState state, string message)
    {
        TestComponent test = TestComponent.FindFor(go);
        if (test == null)
        {
            TestRunner runner = Object.FindObjectOfType<TestRunner>();
            if (runner != null) test = runner.currentTest;
        }
        // The first verdict stands, as a runner finishes the test when it sees one.
        if (test != null && test.result != TestComponent.ResultState.NotRun) return;
        string name = test != null ? test.name : go != null ? go.name : "(none)";
        if (state == TestComponent.ResultState.Passed) Debug.Log("IntegrationTest Pass: " + name);
        else Debug.LogError("IntegrationTest Fail: " + name + (string.IsNullOrEmpty(message) ? "" : ": " + message));
        if (test == null) return;
        test.result = state;
        test.resultMessage = message;
    }
}
