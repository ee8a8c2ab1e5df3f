/*
 * Assigns bundle-loaded textures to material properties. PatchAsync loads each eligible referenced
 * bundle one after another, and each result goes to Patch, which sets it on every entry whose
 * bundle component's name equals the texture name. Init stores new arrays only when their contents
 * differ from the stored ones.
 */
using System;
using System.Collections;
using EVTELIX;
using UnityEngine;

public class TextureAssetResolver : MonoBehaviour {

	[Serializable]
	public class ResolveEntry {
		public Material material;
		public string propertyName;
		public TextureAssetBundle textureAssetBundle;
	}

	[SerializeField]
	private ResolveEntry[] _resolveEntries;
	[SerializeField]
	private TextureAssetBundle[] _referencedAssetBundles;

	public void Init(ResolveEntry[] entries, TextureAssetBundle[] referencedBundles) {
		bool changed = false;
		// When either stored array is null or a length differs, the new arrays are taken without
		// comparing elements.
		if(_resolveEntries != null && _resolveEntries.Length == entries.Length && _referencedAssetBundles != null && _referencedAssetBundles.Length == referencedBundles.Length) {
			for (int i = 0; i < _resolveEntries.Length; ++i) {
				ResolveEntry oldEntry = _resolveEntries[i];
				ResolveEntry newEntry = entries[i];
				if (oldEntry.material != newEntry.material ||
				    oldEntry.propertyName != newEntry.propertyName ||
				    oldEntry.textureAssetBundle != newEntry.textureAssetBundle) {
					changed = true;
				}
			}
			for(int i = 0; i < _referencedAssetBundles.Length;++i) {
				if (_referencedAssetBundles[i] != referencedBundles[i]) {
					changed = true;
				}
			}
		}
		else {
			changed = true;
		}
		// When every element matches, the stored arrays are kept as they are.
		if (changed) {
			_resolveEntries = entries;
			_referencedAssetBundles = referencedBundles;
		}
	}

	[Inject] private ApplicationEventDispatcher applicationEventDispatcher;
	[Inject] private EVTELIX.Settings settings;

	public IEnumerator PatchAsync() {
		if (applicationEventDispatcher == null) {
			DependencyInjector.Inject(this);
		}

		if (_referencedAssetBundles != null) {
			foreach (TextureAssetBundle referencedTexture in _referencedAssetBundles) {
				// On-demand bundles are skipped. A bundle marked loadIfUnlocked also needs a
				// profile in which its content is unlocked.
				if (!referencedTexture.loadOnDemand) {
					if (!referencedTexture.loadIfUnlocked || (settings.Profile != null && settings.Profile.Locks.IsUnlocked(referencedTexture.unlockable))) {
						// Each load is yielded, so bundles load one at a time.
						yield return applicationEventDispatcher.StartCoroutine(referencedTexture.LoadAsync(this.Patch));
					}
				}
			}
		}
	}

	private void Patch(Texture2D texture) {
		// A null texture means the bundle was not downloaded, and no material is touched.
		if (_resolveEntries != null && texture != null) {
			foreach (var resolveEntry in _resolveEntries) {
				// This compares against the name of the TextureAssetBundle component's object, not
				// its bundle name field.
				if (texture.name == resolveEntry.textureAssetBundle.name) {
					resolveEntry.material.SetTexture(resolveEntry.propertyName, texture);
				}
			}
		}
	}

}
