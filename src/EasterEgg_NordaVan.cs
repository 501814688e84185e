/*
 * Hidden event: each RemoveCard call lowers a card count. When the count reaches zero, Update
 * starts ActivateBen, which grants the Backstage achievement and reveals an object for 30 seconds.
 * It then spawns an explosion there and destroys both that object and itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EasterEgg_NordaVan : MonoBehaviour {
	
	public AchievementManagerScript achievementManagerScript;
	public int nordavanCards = 4;
	public GameObject nordavan;
	public GameObject explosion;
	private bool activated;
	
	void Start(){
		nordavan.SetActive(false);
		achievementManagerScript = (AchievementManagerScript)GameObject.Find ("_AchievementManager").GetComponent (typeof(AchievementManagerScript));
	}
	
	void Update(){
		if (nordavanCards == 0)
			StartCoroutine(ActivateBen());
	}
	
	public void RemoveCard(){
		nordavanCards--;
	}
	
	public IEnumerator ActivateBen(){
		// Update starts this coroutine on every frame while the count is zero. The flag is set
		// before the first wait, so all later starts do nothing.
		if(!activated){			
			achievementManagerScript.ABackstage();
			activated = true;
			nordavan.SetActive(true);
			yield return new WaitForSeconds(30f);
			Instantiate (explosion, nordavan.transform.position, nordavan.transform.rotation);
			Destroy(nordavan);
			Destroy(this.gameObject);
		}		
	}
}
