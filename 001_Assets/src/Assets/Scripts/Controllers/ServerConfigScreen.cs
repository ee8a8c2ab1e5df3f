/*
 * Lets the user pick a server host. Each entry of a key/value text asset becomes a button, placed
 * 380 units apart; a button fills the input with its entry's value. Applying the host saves it,
 * clears the injection cache and reloads the start scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ServerConfigScreen : MonoBehaviour {
	public UIInput host;
	public TextAsset hostsConf;
	public Transform buttonsParent;
	public GameObject buttonPrefab;

	Dictionary<string, string> hosts;

	private void Start() {
		createHostButtons();

		host.text = Options.Host;
	}

	void createHostButtons () {
		var reader = new ByteReader(hostsConf);
		hosts = reader.ReadDictionary();

		int margin = 0;
		hosts.Keys.ToList().ForEach(h => {
			var obj = buttonPrefab.Instantiate(buttonsParent);
			obj.transform.localPosition = Vector3.right * (margin++) * 380f;
			obj.SetActive (true);
			obj.GetComponentInChildren<UILabel> ().text = h;
		});
	}

	private void SetHost() {
		Options.Host = host.text;
		UIScreenStaticManager.GetLoadingScreen().GetComponent<LoadingScreen>().DestroyHints();
		DependencyInjector.ClearCache();
		Application.LoadLevel("Start");
	}

	private void SetField(GameObject sender) {
		// The button label is the dictionary key, which maps back to its host value.
		host.text = hosts[sender.GetComponentInChildren<UILabel> ().text];
	}
}
