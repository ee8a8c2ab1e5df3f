/*
 * Describes one decal pack: its icon, title and per-decal name and memory size, and forms decal
 * ids by prefixing each decal name with the pack object's name.
 */
using UnityEngine;

public class DecalPackDesc : MonoBehaviour {
	[System.Serializable]
	public class DecalInfo {
		public string name;
		public int sizeInMemory;
	}
	
	[SerializeField] private Texture2D _icon;
	[SerializeField] private DecalInfo[] _info;
	[SerializeField] private string _title;
	
	/// <summary>
	/// Ids take the form pack-object-name/decal-name; a pack object named PackA with decal star
	/// yields PackA/star.
	/// </summary>
	public string[] getDecalIdArray() {
		string prefix = this.gameObject.name + "/";
		
		string[] ret = new string[_info.Length];
		for (int i = 0; i < _info.Length; ++i) {
			ret[i] = prefix + _info[i].name;
		}
		
		return ret;
	}
	
	/// <summary>
	/// Matches the bare decal name, not the prefixed id, and returns the first match or null.
	/// </summary>
	public DecalInfo getDecalInfo(string decalName) {
		foreach (DecalInfo decalInfo in _info) {
			if (decalInfo.name == decalName) {
				return decalInfo;
			}
		}
		return null;
	}

	public Texture2D icon { get { return _icon; } }
	public DecalInfo[] info { get { return _info; } }
	public string title { get { return _title; } }
}
