/*
 * Shows the single game chosen by SytaVelProduct. Start picks the portrait or landscape layout
 * from the canvas shape, then fills every poster slot and download button from the static game.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLService;

namespace SytaVel
{
	public class OtherGamesSceneController : MonoBehaviour
	{
		public RectTransform canvasTransform;
		public GameObject landscapeLayout;
		public GameObject portraitLayout;
		public Image[] gamePosters;
		public GameObject[] downloadButtons;
		public Text[] downloadTexts;
		bool isPortrait;
		public static GameInfo game;
		public static System.Action doneAction;

		void Start ()
		{
			SetUpScreenOrientation ();
			for (int i = 0; i < gamePosters.Length; i++) {
				gamePosters [i].sprite = game.image;
				if (game.isAvailable) {
					downloadButtons [i].SetActive (true);
					if (!string.IsNullOrEmpty (game.buttonText)) {
						// Button text is set only when non-empty; its digits are converted to
						// Persian form.
						downloadTexts [i].text = RTL.GetText (game.buttonText, RTL.NumberFormat.English2Persian);
					}
				} else {
					downloadButtons [i].SetActive (false);
				}
			}
		}

		public void SetUpScreenOrientation ()
		{
			if (canvasTransform.rect.width < canvasTransform.rect.height) {
				isPortrait = true;
			} else {
				isPortrait = false;
			}
			portraitLayout.SetActive (isPortrait);
			landscapeLayout.SetActive (!isPortrait);
		}

		/// <summary>
		/// Destroys the whole offer view at once, then runs the callback given to ShowProduct, if
		/// any.
		/// </summary>
		public void GoBackButton_Click ()
		{
			DestroyImmediate (gameObject);
			if (doneAction != null) {
				doneAction.Invoke ();
			}
		}

		public void DownloadButton_Click ()
		{
			Application.OpenURL (game.url);
		}
	}
}
