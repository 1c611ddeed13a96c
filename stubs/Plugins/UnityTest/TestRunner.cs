// Stand-in for Unity Test Tools' UnityTest.TestRunner: the scene object that runs the integration
// tests one at a time. On waking it switches every test below it off; then it switches each on in
// turn (currentTest), waits until the test reports through IntegrationTest, throws an exception or
// runs past its timeout (which the test may extend while it runs), records the outcome, switches it
// off and goes on. Each outcome and the totals are logged one line each, "TestRunner: ...", for the
// host to read; isFinished and the counts say the same to a host in the same process.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityTest
{
    public class TestRunner : MonoBehaviour
    {
        public TestComponent currentTest;

        public bool isFinished;
        public int passed;
        public int failed;
        public int timedOut;

        List<TestComponent> m_tests = new List<TestComponent>();
        float m_test_start;

        void Awake()
        {
            // The run goes on while the tests change the game's scenes.
            if (transform.parent == null) DontDestroyOnLoad(gameObject);
            m_tests = CollectTests();
            foreach (TestComponent test in m_tests) test.gameObject.SetActive(false);
            Application.logMessageReceived += OnLog;
        }

        void OnDestroy()
        {
            Application.logMessageReceived -= OnLog;
        }

        // The tests below the runner in hierarchy order, or else the scene's active tests.
        List<TestComponent> CollectTests()
        {
            List<TestComponent> tests = new List<TestComponent>(GetComponentsInChildren<TestComponent>(true));
            tests.RemoveAll(t => t.gameObject == gameObject);
            if (tests.Count == 0)
            {
                foreach (TestComponent t in FindObjectsOfType<TestComponent>())
                    if (t.gameObject != gameObject) tests.Add(t);
            }
            return tests;
        }

        IEnumerator Start()
        {
            Debug.Log("TestRunner: " + m_tests.Count + " tests");
            foreach (TestComponent test in m_tests)
            {
                if (test == null) continue;
                test.result = TestComponent.ResultState.NotRun;
                test.resultMessage = null;
                currentTest = test;
                m_test_start = Time.time;
                Debug.Log("TestRunner: start " + test.name + " (timeout " + test.timeout + " s)");
                SetActiveUpToRunner(test.transform);

                bool timed_out = false;
                while (test != null && test.result == TestComponent.ResultState.NotRun)
                {
                    if (Time.time - m_test_start >= test.timeout)
                    {
                        timed_out = true;
                        break;
                    }
                    yield return null;
                }

                float seconds = Time.time - m_test_start;
                currentTest = null;
                if (test == null)
                {
                    failed++;
                    Debug.Log("TestRunner: FAIL (destroyed) after " + seconds.ToString("0.0") + " s");
                    continue;
                }
                if (timed_out)
                {
                    timedOut++;
                    Debug.Log("TestRunner: TIMEOUT " + test.name + " after " + seconds.ToString("0.0") + " s");
                }
                else if (test.result == TestComponent.ResultState.Passed)
                {
                    passed++;
                    Debug.Log("TestRunner: PASS " + test.name + " (" + seconds.ToString("0.0") + " s)");
                }
                else
                {
                    failed++;
                    Debug.Log("TestRunner: FAIL " + test.name + (string.IsNullOrEmpty(test.resultMessage) ? "" : ": " + test.resultMessage));
                }
                test.gameObject.SetActive(false);
                yield return null;
            }
            isFinished = true;
            Debug.Log("TestRunner: done: " + m_tests.Count + " tests, " + passed + " passed, " + failed + " failed, " + timedOut + " timed out");
        }

        // The test's object and the objects between it and the runner are switched on.
        void SetActiveUpToRunner(Transform t)
        {
            List<GameObject> path = new List<GameObject>();
            for (Transform x = t; x != null && x != transform; x = x.parent) path.Add(x.gameObject);
            for (int i = path.Count - 1; i >= 0; i--) path[i].SetActive(true);
        }

        // An exception while a test runs fails that test.
        void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type != LogType.Exception || currentTest == null) return;
            if (currentTest.result != TestComponent.ResultState.NotRun) return;
            currentTest.result = TestComponent.ResultState.Failed;
            currentTest.resultMessage = "exception: " + condition;
        }
    }
}
