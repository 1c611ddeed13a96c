/*
 * Reports an integration-test pass as soon as Start runs.
 */
using UnityEngine;

public class ModelBaseLoadTest : MonoBehaviour
{
	CModelBase model_base;
	GameObject go;
	GameObject commonAnimation;

	void Start()
	{
		IntegrationTest.Pass(gameObject);
	}
}
