/*
 * Reports pass or fail from Update based on test_flag once the coroutine started in Start sets
 * test_finish; TestMethod sets it on its first step and ends, and test_flag keeps its initial
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipObjUpgradeImmediateTest : MonoBehaviour
{
    private bool test_finish = false;
    private bool test_flag = true;
    // Use this for initialization
    void Start()
    {
        StartCoroutine("TestMethod");
    }

    IEnumerator TestMethod()
    {
        test_finish = true;
        yield break;
    }

    void Update()
    {
        if (test_finish)
        {
            if (!test_flag)//falseの場合
            {
                IntegrationTest.Fail(gameObject, "ShipObject Upgrade 失敗しました");
            }
            else
            {
                IntegrationTest.Pass(gameObject);
            }
        }
    }
}
