using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Pre start.
/// </summary>
public class PreStart : MonoBehaviour
{

  private void Start()
  {
    StartCoroutine(loadScene());

  }


  /// <summary>
  /// Loads the scene.
  /// </summary>
  /// <returns>The scene.</returns>
  IEnumerator loadScene() {

    // Waits half a second of scaled game time, then loads the Start scene by name, replacing this
    // one.
    yield return new WaitForSeconds(0.5f);

    SceneManager.LoadScene("Start");

  }

}
