using UnityEngine;

/// <summary>
/// One of the easter egg's cards. Within 4 units Interact takes it: the egg loses a card and the
/// card is removed.
/// </summary>
[System.Serializable]
public class NordaVanCard : MonoBehaviour
{
	private GameObject Player;
	public GUISkin Skin;
	public EasterEgg_NordaVan easterEgg;

	public virtual void Awake()
	{
		Player = GameObject.FindWithTag("Player");
	}

	public virtual void OnGUI()
	{
		GUI.skin = Skin;
		if (Vector3.Distance(Player.transform.position, transform.position) < 4 && Time.timeScale > 0) {
			GUI.Label(new Rect(Screen.width / 2 - 60, Screen.height / 2 - 10, 175, 20), "[E] Take Card");
			if (cInput.GetKeyDown("Interact")) {
				easterEgg.RemoveCard();
				Destroy(gameObject);
			}
		}
	}
}
