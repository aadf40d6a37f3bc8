/*
 * Loads a scene asynchronously in a coroutine, waiting frame by frame, then destroys its own
 * GameObject when loading completes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadSceneAsinc : MonoBehaviour {

	public void LoadScene(string scene){

		StartCoroutine(LoadAsync(scene));
	}

	IEnumerator LoadAsync(string scene){

		AsyncOperation operation=SceneManager.LoadSceneAsync(scene);
		while (!operation.isDone) {

			yield return null;

		}

		Destroy (this.gameObject);
	}
}
