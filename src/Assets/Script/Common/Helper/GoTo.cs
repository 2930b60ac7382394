/*
 * Loads the scene named mainScene synchronously on this object's first frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoTo : MonoBehaviour
{
    private void Start()
    {
        SceneManager.LoadScene("mainScene");
    }
}
