/*
 * Toggles background audio from the "SourceON" button, whose Button, AudioSource and Image are all
 * looked up on that one object in Start. OnSource pauses or plays the audio and swaps the icon to
 * soundsprite[1] when paused or soundsprite[0] when playing, each with its own scale, while
 * OnPlayGame loads the "Play" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FruitControler : MonoBehaviour
{
    Button Source;
    AudioSource sourceBG;
    public Sprite[] soundsprite;
    Image imgSound;
    void Start()
    {
        Source = GameObject.Find ("SourceON").GetComponent<Button> ();
        sourceBG = GameObject.Find("SourceON").GetComponent<AudioSource>();
        imgSound = GameObject.Find("SourceON").GetComponent<Image>();
        Source.onClick.AddListener (OnSource);
    }
	
    public void OnSource()
    {
        if (sourceBG.isPlaying)
        {
            sourceBG.Pause();
            imgSound.sprite = soundsprite[1];

            imgSound.transform.localScale = new Vector3(0.5f, 1, 0.5f);
        }
        else
        {
            sourceBG.Play();
            imgSound.sprite = soundsprite[0];

            imgSound.transform.localScale = new Vector3(0.8f, 1, 1);
        }
    }
    public void OnPlayGame()
    {
        SceneManager.LoadScene("Play");
    }
}
