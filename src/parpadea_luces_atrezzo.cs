/*
 * Blinks two light objects in turn: Start launches a coroutine that loops forever, showing luz_1
 * and then luz_2 for 0.2 seconds each.
 */
using System.Collections;
using UnityEngine;

public class parpadea_luces_atrezzo : MonoBehaviour {

	public GameObject luz_1;
	public GameObject luz_2;
	public GameObject luz_general;
	
	void Start () {
		anima_luces();
	}
	private void anima_luces(){
		StartCoroutine(parpadea());
	}
	private IEnumerator parpadea() {
		while (true){
			luz_1.SetActive(true);
			luz_2.SetActive(false);
			yield return new WaitForSeconds(0.2f);
			luz_1.SetActive(false);
			luz_2.SetActive(true);
			yield return new WaitForSeconds(0.2f);
		}
	}
	void Update () {
	}
}
