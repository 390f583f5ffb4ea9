/*
 * Loads a scene when this object's collider is clicked: id 0 loads "Play", id 1 loads
 * "EndlessFire", and other ids do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FruitMode : MonoBehaviour
{
    public int id;
    private void OnMouseDown()
    {
        if (id == 0)
        {
            print("sdsd");
            SceneManager.LoadScene("Play");
        }
        else if (id == 1)
        {
            SceneManager.LoadScene("EndlessFire");
        }
    }
}
