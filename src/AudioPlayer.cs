/*
 * Lazily created singleton that turns a bare file name into a Resources path under Sound/BgMusic,
 * Sound/Effect or the current language's voice folder, and passes that path to
 * AudioManager.Instance. Three switches gate playback of music, effects and voices. The stop calls
 * ignore the switches, so a sound that is playing can be stopped even after its switch is turned
 * off.
 */
using UnityEngine;

/// <summary>
/// 音频播放管理
/// 使用：AudioPlayer.Instance. PlayBgMusic();
/// </summary>
public class AudioPlayer
{
	/// <summary>
	/// 声音开关1：背景音乐
	/// </summary>
	private bool m_onBgMusic = true;
	/// <summary>
	/// 声音开关2：游戏故事音效
	/// </summary>
	private bool m_onSound = true;
	
	/// <summary>
	/// 声音开关3：语音
	/// </summary>
	private bool m_onVoice = true;

	/// <summary>
	/// Last name given to PlayBgMusic, stored even while music is off so that switching OnBgMusic
	/// back on resumes that track.
	/// </summary>
	private string bgMusicName = string.Empty;

	public static AudioPlayer Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new AudioPlayer();
			}
			return m_instance;
		}
	}
	 
	public bool OnBgMusic
	{
		get{ return m_onBgMusic; }
		set {
			m_onBgMusic = value;
			// Turning music off stops it at once, and turning it on replays the remembered track
			// through PlayBgMusic; for example, after PlayBgMusic("forest") this reloads
			// Sound/BgMusic/forest.
			if (!m_onBgMusic) {
				AudioManager.Instance.StopBgMusic();
			} else {
				PlayBgMusic(bgMusicName);
			}
		}
	}

	public bool OnSound
	{
		get{ return m_onSound; }
		set{ m_onSound = value; }
	}
	
	public bool OnVoice
	{
		get{ return m_onVoice; }
		set{ m_onVoice = value; }
	}


	/// <summary>
	/// 背景音乐路径
	/// </summary>
	/// <param name="fileName">场景输入</param>
	/// <returns>背景音乐路径,Resources下</returns>
	protected string GetBgMusicPath(string fileName)
	{
		string path = "Sound/BgMusic/" + fileName;
		return path;
	}
	
	protected string GetVoicePath(string fileName)
	{
		string GameState = LanguageManager.instance.GetVoiceFolder();
		Debug.Log("Sound/Voice/"+GameState+fileName);
		// The folder string is joined to the name with no added separator, so a voice stopped
		// after a language change resolves to a different path than the one it was played from.
		return "Sound/Voice/"+GameState + fileName;
	}
	
	protected string GetSoundEffectPath(string fileName)
	{
		string path = "Sound/Effect/" + fileName;
		return path;
	}
	
	#region interface
	/// <summary>
	/// public interface
	/// 播放场景背景音乐
	/// </summary>
	public void PlayBgMusic(string fileName)
	{
		bgMusicName = fileName;
		if (OnBgMusic)
		{
			string path = GetBgMusicPath(fileName);
			AudioManager.Instance.PlayBgMusic(path, true);
		}
	}

	/// <summary>
	/// Shares the OnSound switch and the effect folder with PlaySound, but passes the volume, loop
	/// and dontDestroy flags on to AudioManager.PlayMusic.
	/// </summary>
	public void PlayMusic(string fileName, float volume = 1, bool isLoop= true, bool dontDestroy = false)
	{
		if (OnSound)
		{
			string path = GetSoundEffectPath(fileName);
			AudioManager.Instance.PlayMusic(path, volume, isLoop, dontDestroy);
		}
	}

	public void StopMusicByPath(string fileName)
	{
		string path = GetSoundEffectPath(fileName);
		AudioManager.Instance.StopMusicByPath(path);
	}

	public void PlaySound(string fileName, float volume = 1, float delay = 0)
	{
		if (OnSound)
		{
			string path = GetSoundEffectPath(fileName);
			AudioManager.Instance.PlaySoundEffect(path, volume, delay);
		}
	}
	
	public void StopSound(string fileName)
	{
			string path = GetSoundEffectPath(fileName);
			AudioManager.Instance.StopSoundEffect(path);
	}
	
	public void PlayVoice(string fileName, float volume = 1, float delay = 0)
	{
		if (OnVoice)
		{
			string path = GetVoicePath(fileName);
			Debug.Log ("path: " + path);
			AudioManager.Instance.PlaySoundEffect(path, volume, delay);        		
		}
	}

	public void StopVoice(string fileName)
	{
		string path = GetVoicePath(fileName);
		AudioManager.Instance.StopSoundEffect(path);        		
	}
	
	#endregion
	
	private static AudioPlayer m_instance;
	
	
	public void PlayUIButtonSound()
	{
		this.PlaySound("button_sound");
	}

	public void PlayWrongButtonSound()
	{
		this.PlaySound("");
	}
}
