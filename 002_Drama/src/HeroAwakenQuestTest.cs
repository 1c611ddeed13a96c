/*
 * Starts a coroutine named TestMethod at Start and logs each frame once test_finish is set.
 * ExtendTime adds seconds, default 1, to the timeout of the TestRunner's current test.
 */
using System;
using UnityEngine;
using UnityTest;

public class HeroAwakenQuestTest : MonoBehaviour
{
    private GameObject go_test_network_accessor = null;
    private bool test_finish = false;
    private ConnectBase m_Connector = new ConnectBase();

    void Start()
    {
        StartCoroutine("TestMethod");
    }

    void Update()
    {
        if (test_finish)
        {
            Debug.Log("TEST FINISH!");
        }
    }

    void ExtendTime(float time = 1f)
    {
        TestRunner runner = UnityEngine.Object.FindObjectOfType<TestRunner>();
        TestComponent test = runner.currentTest;
        test.timeout = test.timeout + time;
    }
}
