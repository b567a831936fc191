using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton that owns the sound effect sources, the music player and the voice line source, and
/// survives scene loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
	//me base el tag del objeto donde esta el script
	private const string AUDIO_MANAGER_TAG = "AudioManager";
	//me base el path del prefab AudioManager
	private const string AUDIO_MANAGER_PATH = "Utils/AudioManager";
	//creo una lista de audios clips
	[SerializeField]
	protected List<AudioClip> _audioClips;
	//creo una lista de uadio sources
	[SerializeField]
	protected List<AudioSource> _audioSources;
	[SerializeField]
	protected List<AudioClip> _fatherRandomAudioClips;
	[SerializeField]
	protected List<AudioClip> _grandpaRandomAudioClips;
	[SerializeField]
	protected List<AudioClip> _amyRandomAudioClips;
	[SerializeField]
	protected List<AudioClip> _momRandomAudioClips;
	[SerializeField]
	protected List<AudioClip> _talkSpecificSounds;

	/// <summary>
	/// Each value is used as an index into _audioClips and _audioSources, so the clip list in the
	/// inspector must follow this order exactly.
	/// </summary>
	public enum AudioTracks//tipos de audios que tenemos en la lista de audio clips
	{
		Door_Locked,
		Click,
		Item_Found,
		Store_Inventory,
		Interaction,
		Album_Close,
		Album_Open,
		Album_Stick,
		Chair_Move,
		Door_Close,
		Door_Open,
		Drawer_Close,
		Drawer_Open,
		Photo_Received,
		Step_Wood_1,
		Step_Wood_2,
		Step_Wood_3,
		Step_Wood_4,
		Step_Carpet_1,
		Step_Carpet_2,
		Step_Carpet_3,
		Step_Carpet_4
	}
	private static AudioManager _instance;
	public AudioClip _bossMusic;
	public AudioClip _mainMenuMusic;
	[SerializeField]
	private AudioSource _musicPlayer;
	[SerializeField]
	protected AudioSource _voAudioSource;
	/// <summary>
	/// Shared counter across every character, so a voice line's turn depends on how many lines any
	/// character has spoken before it.
	/// </summary>
	private int _currentSound;
	private float _musicVolume = 0.281f;
	private float _sfxVolume = 0.5f;
	private bool _muted;
	/// <summary>
	/// Get the AudioManager instance.
	/// </summary>
	public static AudioManager Instance {
		get {
			//if the instance is null try to take it from the scene
			if (!_instance) {
				// Looks up the object by tag first, so a manager placed in the scene is used
				// before the prefab is loaded from Resources.
				GameObject AudioManagerObject = GameObject.FindGameObjectWithTag (AUDIO_MANAGER_TAG);//si no es null me busca el objeto con ese tag en la escena
				//if there is no instance in the scene try to instantiate it from the resources
				if (!AudioManagerObject) {
					//si no hay instancia en la escena entonces me carga el prefab AudioManager desde los recursos de unity
					GameObject resource = (GameObject)Resources.Load (AUDIO_MANAGER_PATH);
					//Instantiate the object in the scene
					//si exitoso las carga entonces me instancia el audio manager
					if (resource) {
						//instancio el gameobject
						AudioManagerObject = Instantiate (resource) as GameObject;
					}
				}
				//if there is an AudioManager then get the compoenent
				//si al final la instancia en la escena me sale bien entonces se la asigno a la instancia de esre script
				if (AudioManagerObject) {
					// Stays null when neither the tag nor the prefab is found, so callers must
					// handle a null instance.
					_instance = AudioManagerObject.GetComponent<AudioManager> ();
				}
			}
			return _instance;//retorno la instancia
		}
	}

	/// <summary>
	/// Creates the audio sources and assigns the assigned audio clips
	/// </summary>
	void Awake ()
	{
		// A manager in a later scene gives way to the one kept from an earlier scene.
		if (_instance != null && _instance != this) {
			Destroy (this.gameObject);
			return;
		}
		DontDestroyOnLoad (this.gameObject);
		_instance = this;
		if (_mainMenuMusic != null) {
			StartMainMusic (0.5f);
		}
		//para cada audio clip creo un audioSource
		for (int i = 0; i != _audioClips.Count; i++) {
			//utilizo el gameobject del audio manager y le añado un componente de tipo audio source
			AudioSource source = gameObject.AddComponent<AudioSource> ();
			source.playOnAwake = false;
			//añado el componenete a la lista
			_audioSources.Add (source);
		}
		//me guarda el volumen de la musica en una variable.
		if (_musicPlayer) {
			// The music player's inspector volume becomes the value restored by Mute(false),
			// replacing the 0.281 default.
			_musicVolume = _musicPlayer.volume;
		}
	}

	/// <summary>
	/// Plays a specific audio clip that is contained on the AudioManager lists
	/// </summary>
	/// <param name="pTrack">P track.</param>
	/// <param name="pLoop">If set to <c>true</c> p loop.</param>
	/// <param name="pSingle">If set to <c>true</c> p single.</param>
	/// <param name="pVolume">P volume.</param>
	public void PlayAudio (AudioTracks pTrack, bool pLoop = false, bool pSingle = false, float pVolume = 0.5f)
	{
		// A track index beyond the clip count is only logged, never thrown.
		if (_audioClips.Count > (int)pTrack) {
			AudioSource source = _audioSources [(int)pTrack];
			// With pSingle set, a source that already holds this clip is reused and left alone
			// while it plays, so the sound never overlaps itself.
			if (pSingle) {
				for (int i = 0; i != _audioSources.Count; i++) {
					if (_audioSources [i].clip != null) {
						if (_audioSources [i].clip == _audioClips [(int)pTrack]) {
							if (!_audioSources [i].isPlaying) {
								_audioSources [i].loop = pLoop;
								_audioSources [i].Play ();
								_audioSources [i].volume = EffectVolume (pVolume);
							}
							return;
						}
					}
				}
			}
			source.loop = pLoop;
			source.volume = EffectVolume (pVolume);
			source.clip = _audioClips [(int)pTrack];
			//This is to avoid that the sound is played when it was previously paused
			if (pLoop) {
				source.Play ();
			} else {
				// PlayOneShot lets short effects overlap on one source; only looping tracks go
				// through Play.
				source.PlayOneShot (source.clip);
			}
		} else {            
			Debug.LogWarning ("The selected audio is not included on the audio manager");
		}
	}

	/// <summary>
	/// Stops a executing audio clip that is contained on the AudioManager lists
	/// </summary>
	/// <param name="pTrack">P track.</param>
	public void StopAudio (AudioTracks pTrack)
	{
		// Matches by clip name, so every source holding a clip with the same name is stopped.
		if (_audioClips.Count > (int)pTrack) {
			//I look for the audiosource that contains the audioclip, if there is none I simply do nothing
			for (int i = 0; i != _audioSources.Count; i++) {
				if (_audioSources [i].clip != null && _audioSources [i].clip.name == _audioClips [(int)pTrack].name) {
					_audioSources [i].Stop ();
				}
			}
		}
	}

	/// <summary>
	/// Plays an audio clip that is contained on the AudioManager lists
	/// </summary>
	/// <param name="pTrack">The name of the track</param>
	/// <param name="pLoop">True if you want the track to loop when the track is complete</param>
	/// <param name="pSingle">True if you want the audio to be played only once</param>
	/// <param name="pVolume">Volume of the track</param>
	public void PlayAudio (string pTrack, bool pLoop = false, bool pSingle = false, float pVolume = 0.5f)
	{
		// Linear search by clip name; the first clip whose name matches wins.
		if (_audioClips.Count > 0) {
			int i = 0;
			bool found = false;
			while (!found) {
				if (i < _audioClips.Count) {
					if (_audioClips [i].name.Equals (pTrack)) {
						found = true;
						AudioSource source = _audioSources [i];
						if (pSingle) {
							//I look for the assigned track, if the is playing already I skip the function completly, if not I play it
							for (int j = 0; j != _audioSources.Count; j++) {
								if (_audioSources [j].clip != null) {
									if (_audioSources [j].clip == _audioClips [i]) {
										if (!_audioSources [j].isPlaying) {
											_audioSources [j].loop = pLoop;
											_audioSources [j].Play ();
											_audioSources [j].volume = EffectVolume (pVolume);
										}
										return;
									}
								}
							}
						}
						source.loop = pLoop;
						source.volume = EffectVolume (pVolume);
						source.clip = _audioClips [i];
						//This is to avoid that the sound is played when it was previously paused
						if (pLoop) {
							source.Play ();
						} else {
							source.PlayOneShot (source.clip);
						}
					} else {
						i++;
					}
				} else {
					// Reached when the name is not in the list; break ends the loop that would
					// otherwise never finish.
					Debug.LogWarning ("The selected audio is not included on the audio manager");
					break;
				}
			}
		} else {
			Debug.LogWarning ("There are not audioclips included");
		}
	}

	/// <summary>
	/// Stops an audio clip that is contained on the AudioManager lists
	/// </summary>
	/// <param name="name">The name of the track</param>
	public void StopAudio (string pTrack)
	{
		if (_audioClips.Count > 0) {
			//I look for the audiosource that contains the audioclip, if there is none I simply do nothing
			for (int i = 0; i != _audioSources.Count; i++) {
				if (_audioSources [i].clip != null && _audioSources [i].clip.name == pTrack) {
					_audioSources [i].Stop ();
				}
			}
		}
	}

	/// <summary>
	/// Modifies the volume of all the musicPlayers
	/// </summary>
	/// <param name="volume">Volume to be set</param>
	public void SetMusicVolume (float pVolume)
	{
		_musicVolume = pVolume;
		if (_musicPlayer) {
			_musicPlayer.volume = _musicVolume;
		}
	}

	/// <summary>
	/// Modifies the volume of all the audioSources used to play sfx
	/// </summary>
	/// <param name="volume">The new volume</param>
	public void SetSFXVolume (float pVolume)
	{
		_sfxVolume = pVolume;
		//I look for the specific audiosource and update its volume
		for (int i = 0; i != _audioSources.Count; i++) {
			// Overwrites any per-call volume passed to PlayAudio on every sound effect source.
			_audioSources [i].volume = _sfxVolume;
		}
	}

	/// <summary>
	/// Mutes all the audio sources.
	/// </summary>
	/// <param name="pMute">If true I mute the sources if not I reset the values to the original assigned on the script.</param>
	public void Mute (bool pMute)
	{
		//if mute I set the volume of all the audiosources to 0 if not I reset the volumes of the sfx and the music to the one they where assigned.
		_muted = pMute;
		if (pMute) {
			for (int i = 0; i != _audioSources.Count; i++) {
				_audioSources [i].volume = 0;
			}
			if (_musicPlayer) {
				_musicPlayer.volume = 0;
			}
		} else {
			// Unmuting applies the stored volumes, not the ones in use before muting.
			SetSFXVolume (_sfxVolume);
			SetMusicVolume (_musicVolume);
		}
	}

	/// <summary>
	/// The volume an effect plays at: none while muted, and never above the SFX volume set.
	/// </summary>
	private float EffectVolume (float pVolume)
	{
		return _muted ? 0f : Mathf.Clamp (pVolume, 0f, _sfxVolume);
	}

	/// <summary>
	/// Plays the main music.
	/// </summary>
	public void PlayMusic ()
	{
		if (_musicPlayer && !_musicPlayer.isPlaying) {
			_musicPlayer.Play ();
		}
	}

	/// <summary>
	/// Stops the main music.
	/// </summary>
	public void StopMusic ()
	{
		if (_musicPlayer) {
			_musicPlayer.Stop ();
		}
	}

	/// <summary>
	/// Plays the main music.
	/// </summary>
	public void StartMainMusic (float pVolume = 1)
	{
		_musicPlayer.clip = _mainMenuMusic;
		_musicPlayer.volume = pVolume;
		PlayMusic ();
	}

	/// <summary>
	/// Plays the boss music.
	/// </summary>
	/// <param name="pVolume">New volume</param>
	public void StartBossMusic (float pVolume = 1)
	{
		_musicPlayer.clip = _bossMusic;
		_musicPlayer.volume = pVolume;
		PlayMusic ();
	}

	/// <summary>
	/// Accepts only "Amy", "Dad", "Grandpa" or "Mom"; any other string plays nothing.
	/// </summary>
	public void PlayRandomTalk (string pType)
	{
		switch (pType) {
		case "Amy":
			PlayRandomVOItem (_amyRandomAudioClips);
			break;
		case "Dad":
			PlayRandomVOItem (_fatherRandomAudioClips);
			break;
		case "Grandpa":
			PlayRandomVOItem (_grandpaRandomAudioClips);
			break;
		case "Mom":
			PlayRandomVOItem (_momRandomAudioClips);
			break;
		default:
			break;
		}
	}

	private void PlayRandomVOItem (List<AudioClip> availableClips)
	{
		// Cycles in order rather than at random; for example, with a counter of 5 and 3 clips,
		// clip 2 plays. An empty list raises a divide by zero.
		_voAudioSource.clip = availableClips [_currentSound % availableClips.Count];
		_currentSound++;
		_voAudioSource.Play ();
	}

	/// <summary>
	/// Plays nothing when no clip has that name.
	/// </summary>
	public void PlaySpecificTalk(string pClipName)
	{
		AudioClip clip = null;
		for (int i = 0; i != _talkSpecificSounds.Count; i++)
		{
			if (pClipName == _talkSpecificSounds [i].name)
			{
				clip = _talkSpecificSounds [i];
				break;
			}
		}
		if (clip != null)
		{
			_voAudioSource.clip = clip;
			_voAudioSource.Play();
		}
	}
}
