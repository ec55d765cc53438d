/*
 * Plays and stops sound effects and background music by enum index. The first time an index is
 * played, it creates one child GameObject with an AudioSource for that index and loads its clip
 * from Resources. Two on/off flags are read from PlayerPrefs in Awake and written back by the
 * setters, and they only gate the play methods. Update drains a fixed pool of delayed requests: it
 * counts down each wait, then calls the same play or stop methods. Every index-based method
 * compares the value against the enum's MAX_NUM and only logs when it is not below it.
 */
using UnityEngine;

public class AudioManager : SingletonCustom<AudioManager>
{
		/// <summary>
		/// Values index mSeObjs and mSeResourcesName directly, so MAX_NUM must stay last. It sizes
		/// the array and acts as the out-of-range sentinel, so a sound added after it would be
		/// rejected by every bounds check.
		/// </summary>
		public enum SE_INDEX
		{
				BUTTON_OK01,
				GAME_CLEAR,
				GAME_OVER,
				ERASER_FLIP,
				ERASER_ROT,
				ERASER_HIT,
				ERASER_DEATH,
				OBJ_HIT01,
				OBJ_HIT02,
				OBJ_HIT03,
				OBJ_HIT04,
				OBJ_HIT05,
				OBJ_HIT06,
				OBJ_HIT07,
				OBJ_HIT08,
		
				BUTTON_OK02,
				ERASER_APPER,	

				SCHOOL_CHIME,
				NEXT_AREA,
				BOSS_WARNING,

				CHALLENGE_CLEAR,
				CHALLENGE_FAILED,

				BASEBALL_HIT,
				BASEBALL_HOMERUN,
				BASEBALL_OUT,

				ONLINE_WIN,
				ONLINE_LOSE,
				ONLINE_VS,
				ONLINE_EFFECT1,
				ONLINE_EFFECT2,
				ONLINE_TARGET1,
				ONLINE_TARGET2,
				ONLINE_ACCESSS,

				MULTI_LOSE,
				SWITCH_PUSH,
				SWITCH_PUSH_EFFECT,
				CUP_IN,
				ERASER_JUMP,
				ERASER_JUMP2,

				CRACKER,
				WHISTLE,
				CHEER,
				APPEAR_RESULT,
				FIREWORKS_SHOT_UP,
				FIREWORKS_EXPLO,
				GOLD_FALLING,

				MAX_NUM,
		}

		/// <summary>
		/// Same layout as SE_INDEX: entries map position for position to mBgmResourcesName, and
		/// MAX_NUM is both the array length and the "all tracks" default of BgmStop and
		/// SetBgmVolume.
		/// </summary>
		public enum BGM_INDEX
		{
				TITLE,
				MAIN_00,
				MAIN_01,
				MAIN_02,
				STASELE,
				ONLINE_MAIN,
				ONLINE_MENU,
				MAX_NUM,
		}
		/// <summary>
		/// Tags a queued request; NONE marks an empty pool slot that Update skips.
		/// </summary>
		public enum AUDIO_TYPE
		{
				SE,
				BGM,
				NONE,
				MAX,
		}
		public const string PREF_BGM_FLG = "PREF_BGM_FLG";
		public const string PREF_SE_FLG = "PREF_SE_FLG";

		/// <summary>
		/// The setters only ever write 1 (enabled) or 0 (disabled); the play methods bail out only
		/// on 0, while GetBgmFlg and GetSeFlg report true only for 1.
		/// </summary>
		private int mBgmFlg;
		private int mSeFlg;
		/// <summary>
		/// Filled lazily per index by BgmPlay and SePlay; a null slot means that sound was never
		/// played, which the stop, query, pitch and volume methods treat as nothing to do.
		/// </summary>
		private GameObject[] mBgmObjs;
		private GameObject[] mSeObjs;
		/// <summary>
		/// File names under Resources/BGM, looked up by (int)BGM_INDEX, so they must be listed in
		/// enum order with at least MAX_NUM entries.
		/// </summary>
		[SerializeField]
		private string[] mBgmResourcesName;
		/// <summary>
		/// Same rule as the BGM names, for files under Resources/SE indexed by SE_INDEX.
		/// </summary>
		[SerializeField]
		private string[] mSeResourcesName;

		/// <summary>
		/// Fixed pool of AUDIO_LIST_NUM delayed requests; a slot is free while mType is NONE, and
		/// Update frees it again once it fires.
		/// </summary>
		private tagPlayList[] mTagPlayLists;
		private struct tagPlayList
		{
				public AUDIO_TYPE mType;
				public SE_INDEX mSeIndex;
				public BGM_INDEX mBgmIndex;
				public bool mActive;
				public float mWaitTime;
				public bool mLoopFlg;
				public float mSetTime;//再生したい秒数
				public float mVolume;
		
				/// <summary>
				/// Puts the slot into the empty state, with both index fields set to their MAX_NUM
				/// sentinel.
				/// </summary>
				public tagPlayList (AUDIO_TYPE _type)
				{
						mType = AUDIO_TYPE.NONE;
						mSeIndex = SE_INDEX.MAX_NUM;
						mBgmIndex = BGM_INDEX.MAX_NUM;
						mActive = true;
						mWaitTime = 0.0f;
						mLoopFlg = false;
						mSetTime = 0.0f;
						mVolume = 0.0f;
				}
				/// <summary>
				/// Because tagPlayList is a struct, this must be called on the array element
				/// itself, as mTagPlayLists[i].tagSePlayList(...), and not on a copy, or Update
				/// never sees the change.
				/// </summary>
				public void tagSePlayList (SE_INDEX _index , bool _active = true , float _waitTime = 0.0f , bool _loop = false , float _setTime = 0.0f , float _volume = 1.0f)
				{
						mType = AUDIO_TYPE.SE;
						mSeIndex = _index;
						mActive = _active;
						mWaitTime = _waitTime;
						mSetTime = _setTime;
						mVolume = _volume;
				}
		
				public void tagBgmPlayList (BGM_INDEX _index , bool _active = true , float _waitTime = 0.0f , bool _loop = false , float _setTime = 0.0f , float _volume = 1.0f)
				{
						mType = AUDIO_TYPE.BGM;
						mBgmIndex = _index;
						mActive = _active;
						mWaitTime = _waitTime;
						mSetTime = _setTime;
						mVolume = _volume;
				}
		}
		/// <summary>
		/// Pool size, and also the number of slots Update scans every frame.
		/// </summary>
		private int AUDIO_LIST_NUM = 100;

		public void Awake ()
		{
				// The default of 1 means both kinds of audio start enabled on first run, before
				// any setter has saved a value.
				mSeFlg = PlayerPrefs.GetInt (PREF_SE_FLG , 1);
				mBgmFlg = PlayerPrefs.GetInt (PREF_BGM_FLG , 1);
				mTagPlayLists = new tagPlayList[AUDIO_LIST_NUM];
				for (int i = 0; i < AUDIO_LIST_NUM; i++) {
						mTagPlayLists [i] = new tagPlayList (AUDIO_TYPE.NONE);
				}



				// These arrays are sized from the enums and must exist before any play, stop or
				// query call, which all index them.
				mBgmObjs = new GameObject[(int)BGM_INDEX.MAX_NUM];
				mSeObjs = new GameObject[(int)SE_INDEX.MAX_NUM];
		}
		public void Update ()
		{
				for (int i = 0; i < AUDIO_LIST_NUM; i++) {
						if (mTagPlayLists [i].mType != AUDIO_TYPE.NONE) {
								// Indexing the array writes the countdown into the stored struct
								// in place. Example: a 0.5 s wait at 60 fps fires after about 30
								// frames.
								mTagPlayLists [i].mWaitTime -= Time.deltaTime;
								if (mTagPlayLists [i].mWaitTime <= 0.0f) {
										switch (mTagPlayLists [i].mType) {
										case AUDIO_TYPE.SE:
												// mActive chooses play or stop, so a queued request
												// can also schedule stopping a sound; pitch is
												// always 1 for queued plays.
												if (mTagPlayLists [i].mActive) {
														SePlay (mTagPlayLists [i].mSeIndex, 
																mTagPlayLists [i].mLoopFlg, 
																mTagPlayLists [i].mSetTime,
																mTagPlayLists [i].mVolume,
																1.0f); 
												} else {
														SeStop (mTagPlayLists [i].mSeIndex); 
												}
												break;
										case AUDIO_TYPE.BGM:
												if (mTagPlayLists [i].mActive) {
														BgmPlay (mTagPlayLists [i].mBgmIndex, 
																mTagPlayLists [i].mLoopFlg, 
																mTagPlayLists [i].mSetTime,
																mTagPlayLists [i].mVolume,
																1.0f); 
												} else {
														BgmStop (mTagPlayLists [i].mBgmIndex); 
												}
												break;
										}
										// Clearing the type frees the slot, so each queued request
										// fires once only.
										mTagPlayLists [i].mWaitTime = 0.0f;
										mTagPlayLists [i].mType = AUDIO_TYPE.NONE;
								}
						}
				}
		}
		/// <summary>
		/// Bgms the play.
		/// </summary>
		/// <param name="_bgmIndex">Bgm index.</param>
		/// <param name="_loop">If set to <c>true</c> loop.</param>
		/// <param name="_setTime">Set time.</param>
		/// <param name="_volume">Volume.</param>
		/// <param name="_pitch">Pitch.</param>
		public void BgmPlay (BGM_INDEX _bgmIndex , bool _loop = false , float _setTime = 0.0f , float _volume = 1.0f , float _pitch = 1.0f)
		{
				// With BGM disabled this does nothing; it neither stops a track already playing
				// nor remembers the request.
				if (mBgmFlg == 0) {
						return;
				}
				if ((int)_bgmIndex < (int)BGM_INDEX.MAX_NUM) {
						// A Unity object converts to false when null or destroyed, so a child
						// destroyed elsewhere is recreated and reloaded here.
						if (!mBgmObjs [(int)_bgmIndex]) {
								mBgmObjs [(int)_bgmIndex] = new GameObject ();
								mBgmObjs [(int)_bgmIndex].name = _bgmIndex.ToString ();
								mBgmObjs [(int)_bgmIndex].transform.parent = transform;
								mBgmObjs [(int)_bgmIndex].AddComponent<AudioSource> ();
								// Loads "BGM/" plus the configured name; the as cast leaves the
								// clip null if the asset is missing or is not an AudioClip.
								mBgmObjs [(int)_bgmIndex].audio.clip = Resources.Load ("BGM/" + mBgmResourcesName [(int)_bgmIndex]) as AudioClip;
						}
						// time is the playback position in seconds, so _setTime lets the track
						// start partway in.
						mBgmObjs [(int)_bgmIndex].audio.time = _setTime;
						mBgmObjs [(int)_bgmIndex].audio.volume = _volume;
						mBgmObjs [(int)_bgmIndex].audio.Play ();
						// loop only matters when the clip reaches its end, so setting it just
						// after Play still takes effect.
						mBgmObjs [(int)_bgmIndex].audio.loop = _loop;
				} else {
						Debug.Log ("Over Index");
				}
		}
		/// <summary>
		/// Ses the play.
		/// </summary>
		/// <param name="_seIndex">Se index.</param>
		/// <param name="_loop">If set to <c>true</c> loop.</param>
		/// <param name="_setTime">Set time.</param>
		/// <param name="_volume">Volume.</param>
		/// <param name="_pitch">Pitch.</param>
		public void SePlay (SE_INDEX _seIndex , bool _loop = false , float _setTime = 0.0f , float _volume = 1.0f , float _pitch = 1.0f)
		{
				if (mSeFlg == 0) {
						return;
				}
				if ((int)_seIndex < (int)SE_INDEX.MAX_NUM) {
						if (!mSeObjs [(int)_seIndex]) {  
								mSeObjs [(int)_seIndex] = new GameObject ();
								mSeObjs [(int)_seIndex].name = _seIndex.ToString ();
								mSeObjs [(int)_seIndex].transform.parent = transform;
								mSeObjs [(int)_seIndex].AddComponent<AudioSource> ();
								mSeObjs [(int)_seIndex].audio.clip = Resources.Load ("SE/" + mSeResourcesName [(int)_seIndex]) as AudioClip;
						}
						mSeObjs [(int)_seIndex].audio.time = _setTime;
						mSeObjs [(int)_seIndex].audio.volume = _volume;
						// Unlike BgmPlay, pitch is applied on every call, so the default of 1
						// overwrites any earlier ChangeSePitch.
						mSeObjs [(int)_seIndex].audio.pitch = _pitch;
						// PlayOneShot lets repeated calls for the same index overlap on one source
						// instead of restarting it.
						mSeObjs [(int)_seIndex].audio.PlayOneShot (mSeObjs [(int)_seIndex].audio.clip);
						mSeObjs [(int)_seIndex].audio.loop = _loop;
				} else {
						Debug.Log ("Over Index");
				}
		}
		/// <summary>
		/// Bgms the stop.
		/// </summary>
		/// <param name="_bgmIndex">Bgm index.</param>
		public void BgmStop (BGM_INDEX _bgmIndex = BGM_INDEX.MAX_NUM)
		{
				// The default MAX_NUM stops every track created so far; never-played tracks have
				// null slots and are skipped.
				if (_bgmIndex == BGM_INDEX.MAX_NUM) {
						for (int i = 0; i < mBgmObjs.Length; i++) {
								if (mBgmObjs [i]) {
										mBgmObjs [i].audio.Stop ();
								}	
						}	
						return;
				}
				if ((int)_bgmIndex < (int)BGM_INDEX.MAX_NUM) {
						if (mBgmObjs [(int)_bgmIndex]) {
								mBgmObjs [(int)_bgmIndex].audio.Stop ();
						}
				} else {
						Debug.Log ("Over Index");
				}
		}	
		/// <summary>
		/// Ses the stop.
		/// </summary>
		/// <param name="_seIndex">Se index.</param>
		public void SeStop (SE_INDEX _seIndex)
		{
				if ((int)_seIndex < (int)SE_INDEX.MAX_NUM) {
						if (mSeObjs [(int)_seIndex]) {
								mSeObjs [(int)_seIndex].audio.Stop ();
						}
				} else {
						Debug.Log ("Over Index");
				}
		}	
		public bool IsBgmPlaying (BGM_INDEX _bgmIndex)
		{
				if ((int)_bgmIndex < (int)BGM_INDEX.MAX_NUM) {
						// A never-played index reports false without creating its object.
						if (!mBgmObjs [(int)_bgmIndex]) {
								return false;
						}
						return mBgmObjs [(int)_bgmIndex].audio.isPlaying;
				}
				Debug.Log ("Over Index");
				return false;
		}
		public bool IsSePlaying (SE_INDEX _seIndex)
		{
				if ((int)_seIndex < (int)SE_INDEX.MAX_NUM) {
						if (!mSeObjs [(int)_seIndex]) {
								return false;
						}
						return mSeObjs [(int)_seIndex].audio.isPlaying;
				}
				Debug.Log ("Over Index");
				return false;
		}
	
		public void SetBgmFlg (bool _flg)
		{
				// Saved immediately so the choice survives restarts; it only affects later BgmPlay
				// calls and leaves a current track playing.
				mBgmFlg = _flg ? 1 : 0;
				PlayerPrefs.SetInt (PREF_BGM_FLG , mBgmFlg);
				PlayerPrefs.Save ();
		}
		public void SetSeFlg (bool _flg)
		{
				mSeFlg = _flg ? 1 : 0;
				PlayerPrefs.SetInt (PREF_SE_FLG , mSeFlg);
				PlayerPrefs.Save ();
		}
		public bool GetBgmFlg ()
		{
				return mBgmFlg == 1 ? true : false;
		}
		public bool GetSeFlg ()
		{
				return mSeFlg == 1 ? true : false;
		}
		public void ReverseBgmFlg ()
		{
				// Flips between 0 and 1 and persists the result like SetBgmFlg.
				mBgmFlg = mBgmFlg == 0 ? 1 : 0;
				PlayerPrefs.SetInt (PREF_BGM_FLG , mBgmFlg);
				PlayerPrefs.Save ();
		}
		public void ReverseSeFlg ()
		{
				mSeFlg = mSeFlg == 0 ? 1 : 0;
				PlayerPrefs.SetInt (PREF_SE_FLG , mSeFlg);
				PlayerPrefs.Save ();
		}
		public void ChangeBgmPitch (BGM_INDEX _bgmIndex , float _pitch)
		{
				if ((int)_bgmIndex < (int)BGM_INDEX.MAX_NUM) {
						// No effect on an index that has not been played yet; BgmPlay never sets
						// pitch, so a change here persists across later plays.
						if (mBgmObjs [(int)_bgmIndex]) {
								mBgmObjs [(int)_bgmIndex].audio.pitch = _pitch;
						}
				} else {
						Debug.Log ("Over Index");
				}
		}
		public void ChangeSePitch (SE_INDEX _seIndex , float _pitch)
		{
				if ((int)_seIndex < (int)SE_INDEX.MAX_NUM) {
						// SePlay sets pitch on each call, so this lasts only until the next SePlay
						// of the same index.
						if (mSeObjs [(int)_seIndex]) {
								mSeObjs [(int)_seIndex].audio.pitch = _pitch;
						}
				} else {
						Debug.Log ("Over Index");
				}
		}
		public void SetBgmVolume (float _volume , BGM_INDEX _bgmIndex = BGM_INDEX.MAX_NUM)
		{
				// MAX_NUM applies the volume to every created track; the next BgmPlay overwrites
				// it with its own volume argument.
				if (_bgmIndex == BGM_INDEX.MAX_NUM) {
						for (int i = 0; i < mBgmObjs.Length; i++) {
								if (mBgmObjs [i]) {
										mBgmObjs [i].audio.volume = _volume;
								}	
				
						}
						return;
				}
				if ((int)_bgmIndex < (int)BGM_INDEX.MAX_NUM) {
						if (mBgmObjs [(int)_bgmIndex]) {
								mBgmObjs [(int)_bgmIndex].audio.volume = _volume;
						}
				} else {
						Debug.Log ("Over Index");
				}
		}
}
