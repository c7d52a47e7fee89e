using System.Collections.Generic;
using UnityEngine;
using HD.Patten;

namespace HDModel
{
	//배경음과 효과음: 소리를 낼 장치가 없어 무엇이 재생되는지만 기록한다. 켜고 끔은 환경설정이 PlayerPrefs 에 남긴 "BGM", "Sound" 를 따른다
	public class HDSound : Singleton<HDSound>
	{
		private Dictionary<int, string> mBGMs = new Dictionary<int, string>();
		private Dictionary<int, string> mSounds = new Dictionary<int, string>();
		private bool mUseBGM = true;
		private bool mUseSound = true;

		public string NowBGM;		//재생 중인 배경음 파일 (없으면 null)
		public bool BGMPaused;
		public bool SoundPaused;
		public string LastSound;	//마지막으로 재생한 효과음 파일

		void Awake()
		{
			mUseBGM = PlayerPrefs.GetInt("BGM", 1) == 1;
			mUseSound = PlayerPrefs.GetInt("Sound", 1) == 1;
		}

		public void AddBGM(int index, string file) { mBGMs[index] = file; }
		public void AddSound(int index, string file) { mSounds[index] = file; }

		public void PlayBGM(int index, float volume = 1f)
		{
			if (mUseBGM && mBGMs.TryGetValue(index, out string file))
			{
				NowBGM = file;
				BGMPaused = false;
			}
		}

		public void StopBGM() { NowBGM = null; }
		public void PlayPauseBGM(bool pause) { BGMPaused = pause; }
		public void PlayPauseSound(bool pause) { SoundPaused = pause; }

		public void PlaySound(int index, float volume = 1f)
		{
			if (mUseSound && !SoundPaused && mSounds.TryGetValue(index, out string file))
				LastSound = file;
		}

		public void PlaySound(DefineEnum.Sound_Kind kind) { PlaySound((int)kind); }

		public void SetUseBGM(bool use)
		{
			mUseBGM = use;
			if (!use) StopBGM();
		}

		public void SetUseSound(bool use) { mUseSound = use; }
	}
}
