using UnityEngine;


public class EndPointCollision : MonoBehaviour {

	private GameManager GM;
	private UIManager UI_Manager;
	public GameObject parkingImage;

	float curr_time;

	// Use this for initialization
	void Start () {
		GM = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		UI_Manager = GameObject.Find ("UIManager").GetComponent<UIManager> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider ColObj){
		if (ColObj.tag == "Player") {
			parkingImage.SetActive(true);	
		}
	}

	void OnTriggerStay(Collider ColObj){
		if (ColObj.tag == "Player" && GM.gameState == GameManager.GameState.InGame) {
			
			// Completing the level takes 1.5 seconds of unbroken stay inside the trigger while the
			// game is InGame, once no stops remain.
			print ("LEVELSUCESSSCHECKKK");


			// The fill grows from 0 to 1 over the hold, e.g. 0.75 seconds of stay gives a fill of
			// 0.5.
			if(curr_time<= 1.5f){
			curr_time += Time.deltaTime;
			parkingImage.GetComponent<UnityEngine.UI.Image>().fillAmount = curr_time / 1.5f;
			}else if (GM.StopsCount <= 0){
				// Clamping makes the last fill exactly 1 rather than slightly above it.
				curr_time = 1.5f;
				parkingImage.GetComponent<UnityEngine.UI.Image>().fillAmount = curr_time / 1.5f;
				parkingImage.SetActive(false);
				UI_Manager.DisableGamePlayUI();
				GM.Controller.SetActive(true);
				GM.CheckLevelEnd();
			}
		}

	}


	void OnTriggerExit(Collider ColObj){
		if (ColObj.tag == "Player") {
			
			// Leaving the trigger drops all progress, so the hold has to start again from zero.
			curr_time = 0;
			parkingImage.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;

			parkingImage.SetActive(false);
		}
	}
}
