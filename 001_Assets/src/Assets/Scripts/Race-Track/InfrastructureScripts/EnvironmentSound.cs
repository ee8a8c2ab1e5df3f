/*
 * Plays a sound once the player's car comes within distance of this object's start position. While
 * playing, volume and pitch follow the car's km/h speed through the two curves. The position is
 * cached at Start, so later movement is not tracked. _wasPlaying is never reset, so each object
 * triggers once.
 */
using System.Collections.Generic;
using UnityEngine;
public class EnvironmentSound : MonoBehaviour
{
	public List<AudioClip> sounds = new List<AudioClip>();
	public float distance = 3f;
	public bool loop;
	public bool disable3D = true;
	public bool ignoreReverbZones;
	public RaceEnvironment raceEnv;
	public AnimationCurve volumeBySpeed = new AnimationCurve();
	public AnimationCurve pitchBySpeed = new AnimationCurve();
	private Vector3 _cachedPosition;
	private AudioSource _source;
	private bool _wasPlaying;
	private void Start()
	{
		this._source = base.gameObject.AddComponent<AudioSource>();
		this._source.playOnAwake = false;
		this._source.loop = this.loop;
		this._source.minDistance = this.distance;
		this._source.bypassReverbZones = this.ignoreReverbZones;
		if (this.disable3D)
		{
			// A pan level of 0 makes the source play as 2D sound.
			this._source.panLevel = 0f;
		}
		this._cachedPosition = base.transform.position;
	}
	private void Update()
	{
		if (!this.raceEnv || !Options.IsSoundEnabled)
		{
			return;
		}
		CarDragRace playerCar = this.raceEnv.playerCar;
		if (playerCar)
		{
			float sqrMagnitude = (playerCar.transform.position - this._cachedPosition).sqrMagnitude;
			// Compares squared distances, so no square root is needed.
			float num = this.distance * this.distance;
			if (!this._wasPlaying && sqrMagnitude <= num)
			{
				if (this.sounds.Count > 0)
				{
					int nextIdx = AudioTools.randomer.GetNextIdx(this.sounds);
					this._source.clip = this.sounds[nextIdx];
				}
				this._source.Play();
				this._wasPlaying = true;
			}
			if (this._source.isPlaying)
			{
				this._source.volume = this.volumeBySpeed.Evaluate(((PelvaLix.Car)playerCar.pelvaLix).speedKMH);
				this._source.pitch = this.pitchBySpeed.Evaluate(((PelvaLix.Car)playerCar.pelvaLix).speedKMH);
			}
			else if (this._wasPlaying)
			{
				this._source.Stop();
			}
		}
	}
	private void OnDrawGizmos()
	{
		Gizmos.DrawIcon(base.transform.position, "soundIcon.png", true);
	}
}
