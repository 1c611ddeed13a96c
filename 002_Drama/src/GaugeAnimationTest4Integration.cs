/*
 * Loads sample base and user data from JSON, creates the common player parameter prefab, and
 * attaches GaugeAnimation to its coin and food gauges. It then plays four timed sequences on both
 * gauges, sets test_finish and destroys the bar. Update then reports test_result through
 * IntegrationTest.Assert.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GaugeAnimationTest4Integration : MonoBehaviour
{
    private bool test_finish = false;
    private GameObject go;
    private UISprite uisp;
    private UILabel uila;
    private bool test_result = true;

    void Start()
    {
        // 共通パラメータ
        BaseData base_data = TestUtil.CreateBaseDataFromJSON("Assets/Editor/TestCase/JSON/BaseData_sample.json");
        BaseDataManager.SetBaseData(base_data);
        UserData user_data = TestUtil.CreateUserDataFromJSON("Assets/Editor/TestCase/JSON/UserData_sample.json");
        UserDataManager.SetUserData(user_data, false);

        GameObject prefab_common_pl_parameter = (GameObject)Resources.LoadAssetAtPath("Assets/Resources/Prefabs/Interfaces/Common/common_pl_parameter.prefab", typeof(GameObject));
        UnityEngine.Object.Instantiate(prefab_common_pl_parameter);

        // Started by name so that Update can stop it with StopCoroutine("TestMethod").
        StartCoroutine("TestMethod");
    }

    void Update()
    {
        if (test_finish)
        {
            Debug.Log("TEST FINISH!");
            StopCoroutine("TestMethod");
            IntegrationTest.Assert(gameObject, test_result, "Test is fails. check debug log. ");
        }
    }

    private System.Collections.IEnumerator TestMethod()
    {
        // Instantiate names the copy with a "(Clone)" suffix. The lookup is polled every 0.1
        // seconds until the copy exists.
        while (GameObject.Find("common_pl_parameter(Clone)") == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // common_pl_parameterが生成されるのを待ったら、root_resource_coin、root_resource_foodを取得する
        GameObject bar_new = GameObject.Find("common_pl_parameter(Clone)");
        Transform anc_top_left = bar_new.transform.FindChild("anc_top_left");
        Transform root_resource_coin = anc_top_left.FindChild("root_resource_coin");
        Transform root_resource_food = anc_top_left.FindChild("root_resource_food");

        GaugeAnimation ga_coin = SetGaugeAnimation(root_resource_coin);
        GaugeAnimation ga_food = SetGaugeAnimation(root_resource_food);

        // Each step plays the same arguments on both gauges. The waits (1.5, 2, 2 and 2 seconds)
        // let each play run before the next one starts; the last two plays pass true as the final
        // flag.
        ga_coin.Play(0, 1000, 1000, false);
        ga_food.Play(0, 1000, 1000, false);

        yield return new WaitForSeconds(1.5f);
        ga_coin.Play(999, 0, 1000, false);
        ga_food.Play(999, 0, 1000, false);

        yield return new WaitForSeconds(2f);
        ga_coin.Play(0, 2500, 1000, true);
        ga_food.Play(0, 2500, 1000, true);

        yield return new WaitForSeconds(2f);
        ga_coin.Play(1500, 0, 1000, true);
        ga_food.Play(1500, 0, 1000, true);

        yield return new WaitForSeconds(2f);
        // test_finish is set before the bar is destroyed, and Update reports the result on a later
        // frame.
        test_finish = true;
        UnityEngine.Object.Destroy(bar_new);
    }

    public GaugeAnimation SetGaugeAnimation(Transform root_resource)
    {
        // Expects children named "bar" with a UISprite and "txt" with a UILabel. The component is
        // added fresh on each call.
        GaugeAnimation ga = root_resource.gameObject.AddComponent<GaugeAnimation>();
        Transform bar = root_resource.FindChild("bar");
        Transform txt = root_resource.FindChild("txt");
        ga.Set(bar.GetComponent<UISprite>(), txt.GetComponent<UILabel>(), 1f);
        return ga;
    }
}
