/*
 * Drives one level button of the space guard's level picker, as MsChooseUI does for monster hunt.
 * A level is open when PlayerPrefs holds "tlevel"+levelID, and the stored star count from 0 to 3
 * sets the star fill; with no key the lock shows instead. Level 1 is always open, because its key
 * is seeded with 0 stars. GameManager calls Init after a win, for the level won and the level it
 * opens, so the button shows open with the new stars.
 */
using UnityEngine;

public class ChooseLevelManager : MonoBehaviour
{
	public UITexture starList;
	public GameObject lockObj;
	public int levelID;
	public GameObject starBG;
	void Start ()
	{
		if (!PlayerPrefs.HasKey ("tlevel1")) {
			PlayerPrefs.SetInt ("tlevel1", 0);
		}
		if (!PlayerPrefs.HasKey ("tlevel" + levelID.ToString ())) {
			starBG.SetActive (false);
			lockObj.SetActive (true);
		} else {
			Init (PlayerPrefs.GetInt ("tlevel" + levelID.ToString ()));
		}
	}

	/// <summary>
	/// Shows the level open with _star stars; values outside 0–3 leave the fill unchanged.
	/// </summary>
	public void Init (int _star)
	{
		starBG.SetActive (true);
		lockObj.SetActive (false);
		if (_star == 1) {
			starList.fillAmount = 0.338f;
		} else if (_star == 2) {
			starList.fillAmount = 0.669f;
		} else if (_star == 3) {
			starList.fillAmount = 1f;
		} else if (_star == 0) {
			starList.fillAmount = 0;
		}
	}
}
